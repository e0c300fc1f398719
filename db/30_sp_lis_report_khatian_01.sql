-- dbo_lis.SP_LIS_REPORT_KHATIAN_01: the ProcIDs of contract/procedures.md section 2.4.
-- Parameters: one per field of ProcessAccessParams, in its order (comCod, ProcName, ProcID, parmXml01, parmXml02,
-- parmBin01, parm01..parm20); parmXml01/02 arrive as Newtonsoft JSON {"<table>":[{...}]} (read with JSON_TABLE).
-- Each branch is an ELSEIF on p_procid and returns at least one result set; an unknown ProcID is refused.
DELIMITER $$
CREATE PROCEDURE dbo_lis.SP_LIS_REPORT_KHATIAN_01(
  IN p_comcod VARCHAR(10), IN p_procname VARCHAR(100), IN p_procid VARCHAR(100),
  IN p_xml01 LONGTEXT, IN p_xml02 LONGTEXT, IN p_bin01 LONGBLOB,
  IN p_01 TEXT, IN p_02 TEXT, IN p_03 TEXT, IN p_04 TEXT, IN p_05 TEXT,
  IN p_06 TEXT, IN p_07 TEXT, IN p_08 TEXT, IN p_09 TEXT, IN p_10 TEXT,
  IN p_11 TEXT, IN p_12 TEXT, IN p_13 TEXT, IN p_14 TEXT, IN p_15 TEXT,
  IN p_16 TEXT, IN p_17 TEXT, IN p_18 TEXT, IN p_19 TEXT, IN p_20 TEXT)
BEGIN
  DECLARE v_msg VARCHAR(500);
  IF FALSE THEN
    DO 0;
  ELSEIF p_procid = 'SURVEYINFOLIST01' THEN
    -- parm01: rsnum pattern ('%' = all)
    SELECT rsnum, rsname, rsdesc, rsstatus FROM dbo_lis.rsinf
     WHERE comcod = p_comcod AND rsnum LIKE IFNULL(p_01, '%') ORDER BY rsnum DESC;

  ELSEIF p_procid = 'ALLSURVEYTHANALIST01' THEN
    -- the thanas (unitcod1: their districts) that have mouzas in survey parm01
    SELECT CAST(ROW_NUMBER() OVER (ORDER BY t.unitcod) AS CHAR) AS slnum, p_comcod AS comcod, t.unitcod,
           IFNULL(a.unitnam, '') AS unitnam, '' AS ursstatus, '3' AS areatype, 'থানা' AS areatypedes,
           CONCAT(LEFT(t.unitcod, 4), '00000') AS unitcod1,
           CONCAT(dbo.fn_num_e2b(SUBSTR(t.unitcod, 5, 2)), ' - ', IFNULL(a.unitnam, '')) AS unitdesc1, IFNULL(a.unitnam, '') AS unitdesc2
      FROM (SELECT DISTINCT CONCAT(LEFT(unitcod, 6), '000') AS unitcod FROM dbo_lis.rsmouza
             WHERE comcod = p_comcod AND rsnum = p_01) t
      LEFT JOIN dbo.areainf a ON a.comcod = p_comcod AND a.unitcod = t.unitcod
     ORDER BY t.unitcod;

  ELSEIF p_procid IN ('INDTHANARSLIST01', 'SURVEYMOUZALIST01') THEN
    -- mouzas of survey parm01 whose code starts with parm02 (a thana's 6 characters, a district's 4, or '' for all)
    SELECT CAST(ROW_NUMBER() OVER (ORDER BY m.unitcod) AS CHAR) AS slnum, m.comcod, m.unitcod, a.unitnam, a.unitrefs,
           m.ursstatus, a.resanum, a.geocode, a.areatype, 'মৌজা' AS areatypedes, a.rowid,
           CONCAT(LEFT(m.unitcod, 6), '000') AS unitcod1,
           CONCAT(dbo.fn_num_e2b(LPAD(a.unitrefs, 3, '0')), ' - ', a.unitnam) AS unitdesc1, a.unitnam AS unitdesc2,
           '' AS fbold, '' AS fcolor
      FROM dbo_lis.rsmouza m JOIN dbo.areainf a ON a.comcod = m.comcod AND a.unitcod = m.unitcod
     WHERE m.comcod = p_comcod AND m.rsnum = p_01 AND m.unitcod LIKE CONCAT(IFNULL(p_02, ''), '%')
     ORDER BY m.unitcod;

  ELSEIF p_procid = 'MAPINFOLIST01' THEN
    -- parm01 rsnum, parm02 mouza; T0 the mouza's sheet count, T1 its sheets
    SELECT p_01 AS rsnum, p_02 AS unitcod, COUNT(*) AS shetcount FROM dbo_lis.mapsheet
     WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02;
    SELECT rsnum, unitcod, shetnum, mapref, mapurl, dbo.fn_num_e2b(rsnum) AS rsnumb, dbo.fn_num_e2b(shetnum) AS shetnumb,
           CONCAT('সিট নং - ', dbo.fn_num_e2b(shetnum)) AS shetdesc
      FROM dbo_lis.mapsheet WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02
     ORDER BY LENGTH(shetnum), shetnum;

  ELSEIF p_procid = 'PLOTDATASHEET01' THEN
    -- parm01 rsnum, parm02 mouza, parm03 sheet
    SELECT rsnum, unitcod, shetnum, pltnum, tpltarea, lucode FROM dbo_lis.sheetplot
     WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND shetnum = p_03
     ORDER BY LENGTH(pltnum), pltnum;

  ELSEIF p_procid = 'MAPDATASHEET01' THEN
    -- T0 the sheet, T1 its map points, T2 its map files
    SELECT rsnum, unitcod, shetnum, mapref, mapurl, dbo.fn_num_e2b(shetnum) AS shetnumb FROM dbo_lis.mapsheet
     WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND shetnum = p_03;
    SELECT idnum, xindex, yindex, zindex, ecode FROM dbo_lis.mappoint
     WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND shetnum = p_03 ORDER BY slnum;
    SELECT mapfilenum, mapfilename, mapfiletype, maptypecode, mapfiledesc, mapfiletime FROM dbo_lis.mapfile
     WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND shetnum = p_03 ORDER BY mapfilenum;

  ELSEIF p_procid = 'USERKHATIANLIST01' THEN
    -- parm01 rsnum, parm02 mouza, parm03 category (a stage text gives every category), parm04 user ('' = all); khtrmrks: entered (khtinf)
    CREATE OR REPLACE TEMPORARY TABLE tmp_ukht AS
    SELECT s.rsnum, s.unitcod, s.khtcat AS khtstatus, LPAD(s.khtnum, 10, '0') AS khtnume,
           CAST(REPLACE(s.khtnum, '/', '.') AS DECIMAL(20,4)) AS khtnumes, dbo.fn_num_e2b(s.khtnum) AS khtnumb,
           s.userid AS useride, dbo.fn_num_e2b(s.userid) AS useridb,
           CONCAT(dbo.fn_num_e2b(SUBSTR(s.userid, 7)), ' - ',
                  IF(s.userid LIKE '9506008%', '', CONCAT_WS(', ', NULLIF(r.resdesc, ''), NULLIF(r.restdes, ''))),
                  ' [', IFNULL(u.signinnam, ''), ']') AS usernam,
           IFNULL(NULLIF(k.khtstatus, ''), IF(k.khtnum IS NULL, '', 'এন্ট্রিকৃত')) AS khtrmrks, IFNULL(u.signinnam, '') AS signinnam,
           IFNULL(l.entrylock, 0) AS entrylock
      FROM dbo_lis.usrkhtasign s
      LEFT JOIN dbo.resinf r ON r.comcod = s.comcod AND r.rescode = s.userid
      LEFT JOIN dbo.appuser u ON u.comcod = s.comcod AND u.rescode = s.userid
      LEFT JOIN dbo_lis.khtinf k ON k.comcod = s.comcod AND k.rsnum = s.rsnum AND k.unitcod = s.unitcod AND k.khtnum = s.khtnum
      LEFT JOIN dbo_lis.usrkhtlock l ON l.comcod = s.comcod AND l.rsnum = s.rsnum AND l.unitcod = s.unitcod
                AND l.khtcat = s.khtcat AND l.userid = s.userid
     WHERE s.comcod = p_comcod AND s.rsnum = p_01 AND s.unitcod = p_02
       AND (s.khtcat = p_03 OR p_03 IN ('বুঝারত স্তর', 'তসদিক স্তর', 'খসড়া প্রকাশনা স্তর', 'আপত্তি স্তর', 'আপীল স্তর', 'চূড়ান্ত প্রকাশনা স্তর'))
       AND (IFNULL(p_04, '') = '' OR s.userid = p_04);
    SELECT rsnum, unitcod, khtstatus, CONCAT(dbo.fn_num_e2b(ROW_NUMBER() OVER (ORDER BY khtnumes, khtnume)), '.') AS slnum,
           khtnume, khtnumes, khtnumb, useride, useridb, usernam, khtrmrks, signinnam
      FROM tmp_ukht ORDER BY khtnumes, khtnume;
    SELECT CONCAT(dbo.fn_num_e2b(ROW_NUMBER() OVER (ORDER BY useride)), '.') AS slnum, useride, useridb, usernam, '' AS khtrang,
           dbo.fn_num_e2b(COUNT(*)) AS totkhtb, dbo.fn_num_e2b(SUM(khtrmrks <> '')) AS entrykhtb,
           dbo.fn_num_e2b(SUM(khtrmrks = '')) AS dueskhtb, CAST(MAX(entrylock) AS SIGNED) AS entrylock
      FROM tmp_ukht GROUP BY useride, useridb, usernam ORDER BY useride;
    DROP TEMPORARY TABLE tmp_ukht;

  ELSEIF p_procid = 'MOUZAKHATENTRYLIST01' THEN
    -- the khatians already entered in mouza parm02 of survey parm01 (khtrmrks never empty)
    SELECT rsnum, unitcod, khtstatus, CONCAT(dbo.fn_num_e2b(ROW_NUMBER() OVER (ORDER BY LPAD(khtnum, 10, '0'))), '.') AS slnum,
           LPAD(khtnum, 10, '0') AS khtnume, CAST(REPLACE(khtnum, '/', '.') AS DECIMAL(20,4)) AS khtnumes,
           dbo.fn_num_e2b(khtnum) AS khtnumb, IFNULL(NULLIF(khtstatus, ''), 'এন্ট্রিকৃত') AS khtrmrks
      FROM dbo_lis.khtinf WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02
     ORDER BY khtnume;

  ELSEIF p_procid = 'INDKHATIANINF01' THEN
    -- parm01 rsnum, parm02 mouza, parm03 khtnum (parm04 sheet or 'VIEWONLY' is not a filter); T0 header (no row: new
    -- khatian), T1 plots (kriuse / nkriuse / luname from lucode), T2 owners
    IF NOT EXISTS (SELECT 1 FROM dbo_lis.rsmouza WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'এই মৌজাটি নির্বাচিত জরিপের অন্তর্ভূক্ত নয়।';
    END IF;
    SELECT comcod, rsnum, unitcod, khtnum, ekhtnum, pkhtnum, shetnum, ltcode, kremark, khtstatus, khtver, usrid, usrses,
           termid, rowid, rowtime
      FROM dbo_lis.khtinf WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
    SELECT p.rsnum, p.unitcod, p.khtnum, CAST(p.slnum AS CHAR) AS slnum, p.pltnum,
           IF(p.lutype = 'কৃষি', IFNULL(l.luname, ''), '') AS kriuse, IF(p.lutype = 'অকৃষি', IFNULL(l.luname, ''), '') AS nkriuse,
           p.lutype, p.lucode, IFNULL(l.luname, '') AS luname, p.tpltarea, p.khtshare, p.kpltarea, p.kpltrmrk, p.skhtnum,
           p.spltnum, p.cpltnum
      FROM dbo_lis.khtplot p LEFT JOIN dbo.landuse l ON l.comcod = p.comcod AND l.lucode = p.lucode
     WHERE p.comcod = p_comcod AND p.rsnum = p_01 AND p.unitcod = p_02 AND p.khtnum = p_03 ORDER BY p.slnum;
    SELECT rsnum, unitcod, khtnum, CAST(ownrgrp AS CHAR) AS ownrgrp, CAST(ownrnum AS CHAR) AS ownrnum, ownname, gender,
           nidnum, bregnum, fathernam, mothernam, spousenam, phone01, address01, ownrarea
      FROM dbo_lis.khtowner WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03
     ORDER BY ownrgrp, ownrnum;

  ELSEIF p_procid = 'INDKHATIANRMRK01' THEN
    -- the khatian's remarks: the current one and each other one its backups kept, newest first
    SELECT khtstatus, kremark, rowtime FROM dbo_lis.khtinf
     WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03
    UNION
    SELECT khtstatus, kremark, MIN(rowtime) FROM dbo_lis.khtbkp
     WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03 AND kremark <> ''
     GROUP BY khtstatus, kremark
     ORDER BY rowtime DESC;

  ELSEIF p_procid = 'INDKHATIANBKPS01' THEN
    -- T0 the current header (curkhtver: its stage); T1..T3 for each earlier stage (khtver 0..4) the last backup taken
    -- in it, i.e. the khatian as that stage left it: header, plots, owners
    SELECT comcod, rsnum, unitcod, khtnum, ekhtnum, pkhtnum, shetnum, ltcode, kremark, khtstatus, usrid, usrses, termid, rowid,
           rowtime, khtver AS curkhtver
      FROM dbo_lis.khtinf WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
    CREATE OR REPLACE TEMPORARY TABLE tmp_kb AS
    SELECT MAX(b.bkpsl) AS bkpsl FROM dbo_lis.khtbkp b
      JOIN dbo_lis.khtinf k ON k.comcod = b.comcod AND k.rsnum = b.rsnum AND k.unitcod = b.unitcod AND k.khtnum = b.khtnum
     WHERE b.comcod = p_comcod AND b.rsnum = p_01 AND b.unitcod = p_02 AND b.khtnum = p_03 AND b.khtver < k.khtver
     GROUP BY b.khtver;
    SELECT b.comcod, b.rsnum, b.unitcod, b.khtnum, b.khtver, b.ltcode, IFNULL(lt.ltname, '') AS ltname, b.kremark,
           b.khtstatus, b.usrid, b.usrses, b.termid, b.bkpsl AS rowid, b.rowtime
      FROM tmp_kb t JOIN dbo_lis.khtbkp b ON b.bkpsl = t.bkpsl
      LEFT JOIN dbo.landtype lt ON lt.comcod = b.comcod AND lt.ltcode = b.ltcode ORDER BY b.khtver;
    SELECT b.khtver, b.rsnum, b.unitcod, b.khtnum, CAST(p.slnum AS CHAR) AS slnum, p.pltnum,
           IF(p.lutype = 'কৃষি', IFNULL(l.luname, ''), '') AS kriuse, IF(p.lutype = 'অকৃষি', IFNULL(l.luname, ''), '') AS nkriuse,
           p.lutype, p.lucode, IFNULL(l.luname, '') AS luname, p.tpltarea, p.khtshare, p.kpltarea, p.kpltrmrk, p.skhtnum,
           p.spltnum, p.cpltnum, b.khtstatus
      FROM tmp_kb t JOIN dbo_lis.khtbkp b ON b.bkpsl = t.bkpsl JOIN dbo_lis.khtbkpplot p ON p.bkpsl = b.bkpsl
      LEFT JOIN dbo.landuse l ON l.comcod = b.comcod AND l.lucode = p.lucode ORDER BY b.khtver, p.slnum;
    SELECT b.khtver, b.rsnum, b.unitcod, b.khtnum, CAST(o.ownrgrp AS CHAR) AS ownrgrp, CAST(o.ownrnum AS CHAR) AS ownrnum,
           o.ownname, o.gender, o.nidnum, o.bregnum, o.fathernam, o.mothernam, o.spousenam, o.phone01, o.address01,
           o.ownrarea, b.khtstatus
      FROM tmp_kb t JOIN dbo_lis.khtbkp b ON b.bkpsl = t.bkpsl JOIN dbo_lis.khtbkpowner o ON o.bkpsl = b.bkpsl
     ORDER BY b.khtver, o.ownrgrp, o.ownrnum;
    DROP TEMPORARY TABLE tmp_kb;

  ELSEIF p_procid = 'INDKHATIANDATA1' THEN
    -- the khatian's last backup: T0 its header, T1 plots, T2 owners
    CREATE OR REPLACE TEMPORARY TABLE tmp_kb AS
    SELECT MAX(bkpsl) AS bkpsl FROM dbo_lis.khtbkp WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03
    HAVING MAX(bkpsl) IS NOT NULL;
    SELECT b.comcod, b.rsnum, b.unitcod, b.khtnum, b.khtver, b.shetnum, b.ltcode, b.kremark, b.khtstatus, b.rowtime
      FROM tmp_kb t JOIN dbo_lis.khtbkp b ON b.bkpsl = t.bkpsl;
    SELECT b.rsnum, b.unitcod, b.khtnum, CAST(p.slnum AS CHAR) AS slnum, p.pltnum,
           IF(p.lutype = 'কৃষি', IFNULL(l.luname, ''), '') AS kriuse, IF(p.lutype = 'অকৃষি', IFNULL(l.luname, ''), '') AS nkriuse,
           p.lutype, p.lucode, IFNULL(l.luname, '') AS luname, p.tpltarea, p.khtshare, p.kpltarea, p.kpltrmrk, p.skhtnum,
           p.spltnum, p.cpltnum
      FROM tmp_kb t JOIN dbo_lis.khtbkp b ON b.bkpsl = t.bkpsl JOIN dbo_lis.khtbkpplot p ON p.bkpsl = b.bkpsl
      LEFT JOIN dbo.landuse l ON l.comcod = b.comcod AND l.lucode = p.lucode ORDER BY p.slnum;
    SELECT b.rsnum, b.unitcod, b.khtnum, CAST(o.ownrgrp AS CHAR) AS ownrgrp, CAST(o.ownrnum AS CHAR) AS ownrnum, o.ownname,
           o.gender, o.nidnum, o.bregnum, o.fathernam, o.mothernam, o.spousenam, o.phone01, o.address01, o.ownrarea
      FROM tmp_kb t JOIN dbo_lis.khtbkp b ON b.bkpsl = t.bkpsl JOIN dbo_lis.khtbkpowner o ON o.bkpsl = b.bkpsl
     ORDER BY o.ownrgrp, o.ownrnum;
    DROP TEMPORARY TABLE tmp_kb;

  ELSEIF p_procid = 'INDKHATOWNERINF01' THEN
    -- owners of khatian parm03, to copy into the khatian on screen
    IF NOT EXISTS (SELECT 1 FROM dbo_lis.khtinf WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03) THEN
      SET v_msg = CONCAT('খতিয়ান নম্বর - ', dbo.fn_num_e2b(IFNULL(p_03, '')), ' তথ্যভান্ডারে পাওয়া যায় নাই।');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    END IF;
    SELECT rsnum, unitcod, khtnum, CAST(ownrgrp AS CHAR) AS ownrgrp, CAST(ownrnum AS CHAR) AS ownrnum, ownname, gender,
           nidnum, bregnum, fathernam, mothernam, spousenam, phone01, address01, ownrarea
      FROM dbo_lis.khtowner WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03
     ORDER BY ownrgrp, ownrnum;

  -- ELSEIF p_procid = '...' THEN
  ELSE
    SET v_msg = CONCAT('ProcID ', IFNULL(p_procid, 'NULL'), ' is not held by dbo_lis.SP_LIS_REPORT_KHATIAN_01');
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
  END IF;
END$$
DELIMITER ;
