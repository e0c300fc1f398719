-- Base data: company 4100, its branch and sections, docs-URL settings (this machine), the admin user,
-- a few divisions / districts / thanas, land types and land-use classes.
-- Admin: sign-in name ADMIN, initial password admin123; userpass = EncodePassword("ADMIN" + "admin123").

INSERT INTO dbo.compinf (comcod, comsnam, comnam, comadd1, comadd2, comadd3, comadd4, sisterof, activcom, comsl, comcpcod)
VALUES ('4100', 'DLRS', 'ভূমি রেকর্ড ও জরিপ অধিদপ্তর', 'তেজগাঁও, ঢাকা', 'বাংলাদেশ', '', '', '4100', 1, 1, '4100');

INSERT INTO dbo.compbrn (comcod, brncod, brnsnam, brnnam, brnadd, brntel, brnactive, brntype, brnsl)
VALUES ('4100', '4101', 'প্রধান কার্যালয়', 'প্রধান কার্যালয়', 'তেজগাঁও, ঢাকা', '', 1, 'HEAD', 1);

INSERT INTO dbo.compsect (comcod, sectcod, sectname, sectdesc) VALUES
('4100', '410100101001', 'প্রশাসন', 'প্রশাসন শাখা'),
('4100', '410100101002', 'জরিপ', 'জরিপ শাখা'),
('4100', '410100101003', 'রেকর্ড', 'রেকর্ড শাখা');

INSERT INTO dbo.docsurlinf (comcod, realhttp, localhttp, realftp, localftp, realip, localip, servernam, usernam, passwrd,
  ftpdir, virtualdir, realip_ftp, localip_ftp, realip_virtualdir, localip_virtualdir)
VALUES ('4100', 'http://127.0.0.1/', 'http://127.0.0.1/', 'ftp://127.0.0.1/', 'ftp://127.0.0.1/', '127.0.0.1', '127.0.0.1',
  'localhost', 'anonymous', '', 'LandSurveyDocs', 'LandSurveyDocs', 'ftp://127.0.0.1/LandSurveyDocs/',
  'ftp://127.0.0.1/LandSurveyDocs/', 'http://127.0.0.1/LandSurveyDocs/', 'http://127.0.0.1/LandSurveyDocs/');

INSERT INTO dbo.resinf (comcod, rescode, resdesc, restype, restdes, resunit) VALUES
('4100', '950000000000', 'কর্মকর্তা ও কর্মচারী', '', '', ''),
('4100', '950100000000', 'প্রধান কার্যালয়', '', '', ''),
('4100', '950100100000', 'আইসিটি শাখা', '', '', ''),
('4100', '950100101000', 'সিস্টেম প্রশাসন', '', '', ''),
('4100', '950100101001', 'সিস্টেম এডমিন', 'STAFF', 'সিস্টেম এডমিনিস্ট্রেটর', '');

INSERT INTO dbo.appuser (comcod, rescode, signinnam, userpass, userrmrk, perdesc)
VALUES ('4100', '950100101001', 'ADMIN', '0F6B1FCDE8810109BF7392902DFDB48D0E84BAA0879EF06782BBF7DFAF62604C',
  'SYSTEM ADMINISTRATOR', NULL);

-- areatype: 1 division, 2 district, 3 thana, 4 mouza; a mouza's unitrefs holds its JL number
INSERT INTO dbo.areainf (comcod, unitcod, unitnam, areatype) VALUES
('4100', '200000000', 'চট্টগ্রাম', '1'),
('4100', '300000000', 'ঢাকা', '1'),
('4100', '201500000', 'চট্টগ্রাম', '2'),
('4100', '302600000', 'ঢাকা', '2'),
('4100', '303300000', 'গাজীপুর', '2'),
('4100', '201520000', 'ডবলমুরিং', '3'),
('4100', '302616000', 'ধানমন্ডি', '3'),
('4100', '302648000', 'মিরপুর', '3'),
('4100', '303330000', 'গাজীপুর সদর', '3');

INSERT INTO dbo.landtype (comcod, ltcode, ltname, ptitle) VALUES
('4100', '01', 'সাধারণ', 'ব্যক্তি মালিকানাধীন'),
('4100', '02', 'খাস', 'সরকারি খাস (১ নং খতিয়ান)'),
('4100', '03', 'অর্পিত', 'অর্পিত সম্পত্তি'),
('4100', '04', 'ওয়াকফ', 'ওয়াকফ ও দেবোত্তর');

INSERT INTO dbo.landuse (comcod, lucode, luname, lutype) VALUES
('4100', '01000', 'কৃষি', 'কৃষি'),
('4100', '01001', 'নাল', 'কৃষি'),
('4100', '01002', 'বাগান', 'কৃষি'),
('4100', '01003', 'চালা', 'কৃষি'),
('4100', '02000', 'অকৃষি', 'অকৃষি'),
('4100', '02001', 'বাড়ি', 'অকৃষি'),
('4100', '02002', 'পুকুর', 'অকৃষি'),
('4100', '02003', 'রাস্তা', 'অকৃষি');
