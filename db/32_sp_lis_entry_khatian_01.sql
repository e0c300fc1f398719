-- dbo_lis.SP_LIS_ENTRY_KHATIAN_01: the ProcIDs of contract/procedures.md section 2.5.
-- Parameters: one per field of ProcessAccessParams, in its order (comCod, ProcName, ProcID, parmXml01, parmXml02,
-- parmBin01, parm01..parm20); parmXml01/02 arrive as Newtonsoft JSON {"<table>":[{...}]} (read with JSON_TABLE).
-- Each branch is an ELSEIF on p_procid and returns at least one result set; an unknown ProcID is refused.
DELIMITER $$
CREATE PROCEDURE dbo_lis.SP_LIS_ENTRY_KHATIAN_01(
  IN p_comcod VARCHAR(10), IN p_procname VARCHAR(100), IN p_procid VARCHAR(100),
  IN p_xml01 LONGTEXT, IN p_xml02 LONGTEXT, IN p_bin01 LONGBLOB,
  IN p_01 TEXT, IN p_02 TEXT, IN p_03 TEXT, IN p_04 TEXT, IN p_05 TEXT,
  IN p_06 TEXT, IN p_07 TEXT, IN p_08 TEXT, IN p_09 TEXT, IN p_10 TEXT,
  IN p_11 TEXT, IN p_12 TEXT, IN p_13 TEXT, IN p_14 TEXT, IN p_15 TEXT,
  IN p_16 TEXT, IN p_17 TEXT, IN p_18 TEXT, IN p_19 TEXT, IN p_20 TEXT)
BEGIN
  DECLARE v_msg VARCHAR(500);
  DECLARE v_rsnum, v_unitcod VARCHAR(20);
  DECLARE v_sts, v_new VARCHAR(100);
  DECLARE v_bkp BIGINT;
  DECLARE v_json LONGTEXT;
  IF FALSE THEN
    DO 0;
  ELSEIF p_procid = 'UPDATE_SURVEYINF01' THEN
    -- parm01 rsnum, parm02 rsname, parm03 rsdesc, parm04 rsstatus, parm05..07 usrid/usrses/termid, parm10 'Add' / 'Edit'
    IF p_10 = 'Add' AND EXISTS (SELECT 1 FROM dbo_lis.rsinf WHERE comcod = p_comcod AND rsnum = p_01) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'জরিপের কোডটি ইতোমধ্যে সংরক্ষণ করা হয়েছে।';
    ELSEIF p_10 = 'Edit' AND NOT EXISTS (SELECT 1 FROM dbo_lis.rsinf WHERE comcod = p_comcod AND rsnum = p_01) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'জরিপের কোডটি পাওয়া যায় নাই।';
    ELSEIF p_10 = 'Add' THEN
      INSERT INTO dbo_lis.rsinf (comcod, rsnum, rsname, rsdesc, rsstatus, usrid, usrses, termid)
      VALUES (p_comcod, p_01, IFNULL(p_02, ''), IFNULL(p_03, ''), IFNULL(p_04, ''), IFNULL(p_05, ''), IFNULL(p_06, ''), IFNULL(p_07, ''));
    ELSEIF p_10 = 'Edit' THEN
      UPDATE dbo_lis.rsinf SET rsname = IFNULL(p_02, ''), rsdesc = IFNULL(p_03, ''), rsstatus = IFNULL(p_04, ''),
             usrid = IFNULL(p_05, ''), usrses = IFNULL(p_06, ''), termid = IFNULL(p_07, ''), rowtime = NOW()
       WHERE comcod = p_comcod AND rsnum = p_01;
    ELSE
      SET v_msg = CONCAT('Unknown update mode ', IFNULL(p_10, 'NULL'), ' for ', p_procid);
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    END IF;
    SELECT comcod, rsnum, rsname, rsdesc, rsstatus, rowtime FROM dbo_lis.rsinf WHERE comcod = p_comcod AND rsnum = p_01;

  ELSEIF p_procid = 'UPDATE_SURVEYMOUZA01' THEN
    -- parm01 rsnum, parm02 mouza, parm03/04 start/finish dd-MMM-yyyy, parm05 ursstatus, parm06 remarks, parm07..09 audit
    IF NOT EXISTS (SELECT 1 FROM dbo_lis.rsinf WHERE comcod = p_comcod AND rsnum = p_01) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'জরিপের কোডটি পাওয়া যায় নাই।';
    ELSEIF NOT EXISTS (SELECT 1 FROM dbo.areainf WHERE comcod = p_comcod AND unitcod = p_02 AND RIGHT(p_02, 3) <> '000') THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'মৌজার কোডটি এলাকার তালিকায় পাওয়া যায় নাই।';
    ELSEIF EXISTS (SELECT 1 FROM dbo_lis.rsmouza WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'মৌজাটি ইতোমধ্যে এই জরিপে সংযুক্ত করা হয়েছে।';
    END IF;
    INSERT INTO dbo_lis.rsmouza (comcod, rsnum, unitcod, startdat, finishdat, ursstatus, remarks, usrid, usrses, termid)
    VALUES (p_comcod, p_01, p_02, STR_TO_DATE(p_03, '%d-%b-%Y'), STR_TO_DATE(p_04, '%d-%b-%Y'), IFNULL(p_05, ''),
            IFNULL(p_06, ''), IFNULL(p_07, ''), IFNULL(p_08, ''), IFNULL(p_09, ''));
    SELECT comcod, rsnum, unitcod, startdat, finishdat, ursstatus FROM dbo_lis.rsmouza
     WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02;

  ELSEIF p_procid = 'UPDATE_MAP_DATA01' THEN
    -- parm01 rsnum, parm02 mouza, parm03 sheet, parm04 mapref, parm05 mapurl, parm06..08 audit;
    -- creates or updates the sheet; parmXml01 (null = keep) {"t":[{i,x,y,z,e}]} replaces its map points
    INSERT INTO dbo_lis.mapsheet (comcod, rsnum, unitcod, shetnum, mapref, mapurl, usrid, usrses, termid)
    VALUES (p_comcod, p_01, p_02, p_03, IFNULL(p_04, ''), IFNULL(p_05, ''), IFNULL(p_06, ''), IFNULL(p_07, ''), IFNULL(p_08, ''))
    ON DUPLICATE KEY UPDATE mapref = VALUES(mapref), mapurl = VALUES(mapurl), usrid = VALUES(usrid),
                            usrses = VALUES(usrses), termid = VALUES(termid), rowtime = NOW();
    IF p_xml01 IS NOT NULL THEN
      DELETE FROM dbo_lis.mappoint WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND shetnum = p_03;
      INSERT INTO dbo_lis.mappoint (comcod, rsnum, unitcod, shetnum, slnum, idnum, xindex, yindex, zindex, ecode)
      SELECT p_comcod, p_01, p_02, p_03, j.sl, IFNULL(j.i, ''), IFNULL(j.x, ''), IFNULL(j.y, ''), IFNULL(j.z, ''), IFNULL(j.e, '')
        FROM JSON_TABLE(p_xml01, '$.t[*]' COLUMNS (sl FOR ORDINALITY, i VARCHAR(50) PATH '$.i', x VARCHAR(50) PATH '$.x',
             y VARCHAR(50) PATH '$.y', z VARCHAR(50) PATH '$.z', e VARCHAR(50) PATH '$.e')) j;
    END IF;
    SELECT rsnum, unitcod, shetnum, (SELECT COUNT(*) FROM dbo_lis.mappoint p WHERE p.comcod = s.comcod AND p.rsnum = s.rsnum
           AND p.unitcod = s.unitcod AND p.shetnum = s.shetnum) AS pointcount
      FROM dbo_lis.mapsheet s WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND shetnum = p_03;

  ELSEIF p_procid IN ('UPDATE_PLOT_DATA01', 'UPDATE_MAP_FILESINFO01') THEN
    -- the sheet's plot list (parm01 rsnum, parm02 mouza, parm03 sheet, parm04..06 audit; {"t":[{n,a,u}]}) or
    -- its map files (parm01 mouza, parm02 rsnum, parm03 sheet; {"t":[{num,nam,typ,tcd,dsc,tim}]}), replaced as sent
    SET v_rsnum = IF(p_procid = 'UPDATE_PLOT_DATA01', p_01, p_02), v_unitcod = IF(p_procid = 'UPDATE_PLOT_DATA01', p_02, p_01);
    IF NOT EXISTS (SELECT 1 FROM dbo_lis.mapsheet WHERE comcod = p_comcod AND rsnum = v_rsnum AND unitcod = v_unitcod AND shetnum = p_03) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'ম্যাপের সিট নং পাওয়া যায় নাই।';
    ELSEIF p_procid = 'UPDATE_PLOT_DATA01' THEN
      DELETE FROM dbo_lis.sheetplot WHERE comcod = p_comcod AND rsnum = v_rsnum AND unitcod = v_unitcod AND shetnum = p_03;
      INSERT INTO dbo_lis.sheetplot (comcod, rsnum, unitcod, shetnum, pltnum, tpltarea, lucode, usrid, usrses, termid)
      SELECT p_comcod, v_rsnum, v_unitcod, p_03, j.n, IFNULL(j.a, 0), IFNULL(NULLIF(j.u, ''), '00000'),
             IFNULL(p_04, ''), IFNULL(p_05, ''), IFNULL(p_06, '')
        FROM JSON_TABLE(p_xml01, '$.t[*]' COLUMNS (n VARCHAR(20) PATH '$.n', a DECIMAL(18,4) PATH '$.a', u VARCHAR(5) PATH '$.u')) j;
      SELECT COUNT(*) AS pltcount, IFNULL(SUM(tpltarea), 0) AS tpltarea FROM dbo_lis.sheetplot
       WHERE comcod = p_comcod AND rsnum = v_rsnum AND unitcod = v_unitcod AND shetnum = p_03;
    ELSE
      DELETE FROM dbo_lis.mapfile WHERE comcod = p_comcod AND rsnum = v_rsnum AND unitcod = v_unitcod AND shetnum = p_03;
      INSERT INTO dbo_lis.mapfile (comcod, rsnum, unitcod, shetnum, mapfilenum, mapfilename, mapfiletype, maptypecode, mapfiledesc, mapfiletime)
      SELECT p_comcod, v_rsnum, v_unitcod, p_03, j.num, IFNULL(j.nam, ''), IFNULL(j.typ, ''), IFNULL(j.tcd, ''), IFNULL(j.dsc, ''), IFNULL(j.tim, '')
        FROM JSON_TABLE(p_xml01, '$.t[*]' COLUMNS (num VARCHAR(10) PATH '$.num', nam VARCHAR(300) PATH '$.nam', typ VARCHAR(10) PATH '$.typ',
             tcd VARCHAR(10) PATH '$.tcd', dsc VARCHAR(500) PATH '$.dsc', tim VARCHAR(30) PATH '$.tim')) j;
      SELECT COUNT(*) AS filecount FROM dbo_lis.mapfile
       WHERE comcod = p_comcod AND rsnum = v_rsnum AND unitcod = v_unitcod AND shetnum = p_03;
    END IF;

  ELSEIF p_procid = 'UPDATE_USRKHTASIGN01' THEN
    -- parm01 rsnum, parm02 mouza, parm03 category text, parm04..06 audit; replaces that category's assignments
    -- ({"t":[{k,u}]}: khatian number, user) and the users' entry locks ({"tbll":[{userid,entrylock}]})
    DELETE FROM dbo_lis.usrkhtasign WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtcat = p_03;
    INSERT INTO dbo_lis.usrkhtasign (comcod, rsnum, unitcod, khtcat, khtnum, userid, usrid, usrses, termid)
    SELECT p_comcod, p_01, p_02, p_03, j.k, j.u, IFNULL(p_04, ''), IFNULL(p_05, ''), IFNULL(p_06, '')
      FROM JSON_TABLE(p_xml01, '$.t[*]' COLUMNS (k VARCHAR(20) PATH '$.k', u VARCHAR(12) PATH '$.u')) j;
    DELETE FROM dbo_lis.usrkhtlock WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtcat = p_03;
    INSERT INTO dbo_lis.usrkhtlock (comcod, rsnum, unitcod, khtcat, userid, entrylock)
    SELECT p_comcod, p_01, p_02, p_03, j.userid, IFNULL(j.entrylock, 0)
      FROM JSON_TABLE(p_xml01, '$.tbll[*]' COLUMNS (userid VARCHAR(12) PATH '$.userid', entrylock INT PATH '$.entrylock')) j;
    SELECT COUNT(*) AS khtcount, COUNT(DISTINCT userid) AS usercount FROM dbo_lis.usrkhtasign
     WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtcat = p_03;

  ELSEIF p_procid = 'UPDATE_KHTPRIMARY01' THEN
    -- parm01 rsnum, parm02 mouza, parm03 khtnum, parm04 sheet, parm05 ltcode, parm06 remark, parm07 the screen's stage,
    -- parm08..10 audit. A new khatian starts in that stage (ekhtnum: its primary number); an existing one keeps its
    -- status, and is saved only from its own stage
    SELECT khtstatus INTO v_sts FROM dbo_lis.khtinf WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
    IF v_sts IS NULL AND NOT EXISTS (SELECT 1 FROM dbo_lis.rsmouza WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02) THEN
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'এই মৌজাটি নির্বাচিত জরিপের অন্তর্ভূক্ত নয়।';
    ELSEIF v_sts IS NULL THEN
      INSERT INTO dbo_lis.khtinf (comcod, rsnum, unitcod, khtnum, ekhtnum, shetnum, ltcode, kremark, khtstatus, khtver, usrid, usrses, termid)
      VALUES (p_comcod, p_01, p_02, p_03, p_03, IFNULL(p_04, ''), IFNULL(p_05, ''), IFNULL(p_06, ''), p_07,
              ELT(FIELD(p_07, 'বুঝারত স্তর', 'তসদিক স্তর', 'খসড়া প্রকাশনা স্তর', 'আপত্তি স্তর', 'আপীল স্তর', 'চূড়ান্ত প্রকাশনা স্তর'), 0, 1, 2, 3, 4, 5),
              IFNULL(p_08, ''), IFNULL(p_09, ''), IFNULL(p_10, ''));
    ELSEIF IFNULL(ELT(FIELD(v_sts, 'খসড়া প্রকাশনা সম্পাদিত', 'চূড়ান্ত প্রকাশনা সম্পাদিত'), 'খসড়া প্রকাশনা স্তর', 'চূড়ান্ত প্রকাশনা স্তর'), v_sts)
           <> IFNULL(p_07, '') THEN
      SET v_msg = CONCAT('খতিয়ানটি ', v_sts, ' -এর অন্তর্ভূক্ত; ', IFNULL(p_07, ''), ' -এ সংরক্ষণ সম্ভব নয়।');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    ELSE
      UPDATE dbo_lis.khtinf SET shetnum = IFNULL(p_04, ''), ltcode = IFNULL(p_05, ''), kremark = IFNULL(p_06, ''),
             usrid = IFNULL(p_08, ''), usrses = IFNULL(p_09, ''), termid = IFNULL(p_10, ''), rowtime = NOW()
       WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
    END IF;
    SELECT rsnum, unitcod, khtnum, ekhtnum, shetnum, ltcode, khtstatus, khtver, rowtime
      FROM dbo_lis.khtinf WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;

  ELSEIF p_procid IN ('UPDATE_KHTOWNAR01', 'UPDATE_KHTPLOT01') THEN
    -- parm01..03 the khatian; {"tbl1":[...]} replaces its owners / plots (numbers in English digits, areas may carry
    -- thousands commas or be blank)
    IF NOT EXISTS (SELECT 1 FROM dbo_lis.khtinf WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03) THEN
      SET v_msg = CONCAT('খতিয়ান নম্বর - ', dbo.fn_num_e2b(IFNULL(p_03, '')), ' -এর প্রাথমিক তথ্য সংরক্ষণ করা হয় নাই।');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    ELSEIF p_procid = 'UPDATE_KHTOWNAR01' THEN
      DELETE FROM dbo_lis.khtowner WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
      INSERT INTO dbo_lis.khtowner (comcod, rsnum, unitcod, khtnum, ownrgrp, ownrnum, ownname, gender, nidnum, bregnum,
             fathernam, mothernam, spousenam, phone01, address01, ownrarea)
      SELECT p_comcod, p_01, p_02, p_03, j.ownrgrp, j.ownrnum, IFNULL(j.ownname, ''), IFNULL(j.gender, ''), IFNULL(j.nidnum, ''),
             IFNULL(j.bregnum, ''), IFNULL(j.fathernam, ''), IFNULL(j.mothernam, ''), IFNULL(j.spousenam, ''),
             IFNULL(j.phone01, ''), IFNULL(j.address01, ''), IFNULL(NULLIF(TRIM(REPLACE(j.ownrarea, ',', '')), ''), 0)
        FROM JSON_TABLE(p_xml01, '$.tbl1[*]' COLUMNS (ownrgrp INT PATH '$.ownrgrp', ownrnum INT PATH '$.ownrnum',
             ownname VARCHAR(300) PATH '$.ownname', gender VARCHAR(50) PATH '$.gender', nidnum VARCHAR(50) PATH '$.nidnum',
             bregnum VARCHAR(50) PATH '$.bregnum', fathernam VARCHAR(300) PATH '$.fathernam',
             mothernam VARCHAR(300) PATH '$.mothernam', spousenam VARCHAR(300) PATH '$.spousenam',
             phone01 VARCHAR(50) PATH '$.phone01', address01 VARCHAR(500) PATH '$.address01',
             ownrarea VARCHAR(50) PATH '$.ownrarea')) j;
      SELECT COUNT(*) AS ownrcount, SUM(ownrarea) AS townrarea FROM dbo_lis.khtowner
       WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
    ELSE
      DELETE FROM dbo_lis.khtplot WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
      INSERT INTO dbo_lis.khtplot (comcod, rsnum, unitcod, khtnum, slnum, pltnum, lutype, lucode, tpltarea, khtshare,
             kpltarea, kpltrmrk, skhtnum, spltnum, cpltnum)
      SELECT p_comcod, p_01, p_02, p_03, j.slnum, j.pltnum, IFNULL(j.lutype, ''), IFNULL(NULLIF(j.lucode, ''), '00000'),
             IFNULL(NULLIF(TRIM(REPLACE(j.tpltarea, ',', '')), ''), 0), IFNULL(NULLIF(TRIM(REPLACE(j.khtshare, ',', '')), ''), 0),
             IFNULL(NULLIF(TRIM(REPLACE(j.kpltarea, ',', '')), ''), 0), IFNULL(j.kpltrmrk, ''), IFNULL(j.skhtnum, ''),
             IFNULL(j.spltnum, ''), IFNULL(j.cpltnum, '')
        FROM JSON_TABLE(p_xml01, '$.tbl1[*]' COLUMNS (pltnum VARCHAR(20) PATH '$.pltnum', slnum INT PATH '$.slnum',
             lutype VARCHAR(20) PATH '$.lutype', lucode VARCHAR(5) PATH '$.lucode', tpltarea VARCHAR(50) PATH '$.tpltarea',
             khtshare VARCHAR(50) PATH '$.khtshare', kpltarea VARCHAR(50) PATH '$.kpltarea',
             kpltrmrk VARCHAR(500) PATH '$.kpltrmrk', skhtnum VARCHAR(50) PATH '$.skhtnum', spltnum VARCHAR(50) PATH '$.spltnum',
             cpltnum VARCHAR(50) PATH '$.cpltnum')) j;
      SELECT COUNT(*) AS pltcount, SUM(kpltarea) AS tkpltarea FROM dbo_lis.khtplot
       WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
    END IF;

  ELSEIF p_procid = 'BACKUP_KHATIAN_INFO01' THEN
    -- parm01..03 the khatian, parm04 reference text, parm05..07 audit: a snapshot of header, owners and plots kept
    -- under the khatian's stage (khtver); nothing to keep for a khatian not yet saved
    INSERT INTO dbo_lis.khtbkp (comcod, rsnum, unitcod, khtnum, khtver, ekhtnum, pkhtnum, shetnum, ltcode, kremark,
           khtstatus, bkpref, usrid, usrses, termid, rowid)
    SELECT comcod, rsnum, unitcod, khtnum, khtver, ekhtnum, pkhtnum, shetnum, ltcode, kremark, khtstatus, IFNULL(p_04, ''),
           IFNULL(p_05, ''), IFNULL(p_06, ''), IFNULL(p_07, ''), rowid
      FROM dbo_lis.khtinf WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
    IF ROW_COUNT() > 0 THEN
      SET v_bkp = LAST_INSERT_ID();
      INSERT INTO dbo_lis.khtbkpowner SELECT v_bkp, ownrgrp, ownrnum, ownname, gender, nidnum, bregnum, fathernam, mothernam,
             spousenam, phone01, address01, ownrarea
        FROM dbo_lis.khtowner WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
      INSERT INTO dbo_lis.khtbkpplot SELECT v_bkp, slnum, pltnum, lutype, lucode, tpltarea, khtshare, kpltarea, kpltrmrk,
             skhtnum, spltnum, cpltnum
        FROM dbo_lis.khtplot WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
    END IF;
    SELECT v_bkp AS bkpsl;

  ELSEIF p_procid = 'FINAL_UPDATE_KHAT01' THEN
    -- parm01..03 the khatian, parm04 its status, parm05..07 audit, parm08 the new status. parm08 = parm04 submits
    -- to the next stage: বুঝারত > তসদিক > খসড়া প্রকাশনা (left by the draft publication, REASSIGN_KHATIAN_NUM01);
    -- খসড়া প্রকাশনা সম্পাদিত > চূড়ান্ত প্রকাশনা স্তর; আপত্তি > আপীল > চূড়ান্ত প্রকাশনা (left by FINALPUB_KHATIAN_INFO01).
    -- The submitter is kept as the signer of the stage left (KHATIANPRINT01)
    SELECT khtstatus INTO v_sts FROM dbo_lis.khtinf WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
    SET v_new = IF(p_08 <> p_04, p_08, ELT(FIELD(v_sts, 'বুঝারত স্তর', 'তসদিক স্তর', 'খসড়া প্রকাশনা সম্পাদিত', 'আপত্তি স্তর',
                   'আপীল স্তর'), 'তসদিক স্তর', 'খসড়া প্রকাশনা স্তর', 'চূড়ান্ত প্রকাশনা স্তর', 'আপীল স্তর', 'চূড়ান্ত প্রকাশনা স্তর'));
    IF v_sts IS NULL THEN
      SET v_msg = CONCAT('খতিয়ান নম্বর - ', dbo.fn_num_e2b(IFNULL(p_03, '')), ' তথ্যভান্ডারে পাওয়া যায় নাই।');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    ELSEIF v_sts <> IFNULL(p_04, '') THEN
      SET v_msg = CONCAT('খতিয়ানটি এখন ', v_sts, ' -এর অন্তর্ভূক্ত।');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    ELSEIF v_new IS NULL THEN
      SET v_msg = CONCAT(v_sts, ' -এর খতিয়ান প্রকাশনার মাধ্যমে পরবর্তী স্তরে যায়; সাবমিট সম্ভব নয়।');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    END IF;
    INSERT INTO dbo_lis.khtstage (comcod, rsnum, unitcod, khtnum, khtstage, khtstatus, usrid, usrses, termid)
    SELECT comcod, rsnum, unitcod, khtnum, khtver, khtstatus, IFNULL(p_05, ''), IFNULL(p_06, ''), IFNULL(p_07, '')
      FROM dbo_lis.khtinf WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
    UPDATE dbo_lis.khtinf SET khtstatus = v_new, usrid = IFNULL(p_05, ''), usrses = IFNULL(p_06, ''), termid = IFNULL(p_07, ''),
           khtver = ELT(FIELD(v_new, 'বুঝারত স্তর', 'তসদিক স্তর', 'খসড়া প্রকাশনা স্তর', 'খসড়া প্রকাশনা সম্পাদিত', 'আপত্তি স্তর',
                    'আপীল স্তর', 'চূড়ান্ত প্রকাশনা স্তর', 'চূড়ান্ত প্রকাশনা সম্পাদিত'), 0, 1, 2, 2, 3, 4, 5, 5), rowtime = NOW()
     WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
    SELECT khtnum, khtstatus, khtver FROM dbo_lis.khtinf WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;

  ELSEIF p_procid = 'UPDATE_KHATLINK01' THEN
    -- parm03 the link number (pkhtnum), parm04 ADDLINK / REMOVELINK, {"tbl1":[{khtnum}]} the khatians
    UPDATE dbo_lis.khtinf k JOIN JSON_TABLE(p_xml01, '$.tbl1[*]' COLUMNS (khtnum VARCHAR(20) PATH '$.khtnum')) j ON j.khtnum = k.khtnum
       SET k.pkhtnum = IF(p_04 = 'REMOVELINK', '', IFNULL(p_03, ''))
     WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02;
    SELECT ROW_COUNT() AS khtcount;

  ELSEIF p_procid IN ('REPLACE_KHATNUMBER01', 'REASSIGN_KHATIAN_NUM01') THEN
    -- renumbering: REPLACE parm03 > parm04; REASSIGN (the draft publication) {"tbl1":[{ekhtnum: old, khtnum: new}]}
    -- for khatians in খসড়া প্রকাশনা স্তর, which then keep the old number as ekhtnum. The owners, plots, backups and
    -- sign-offs follow the khatian (through a '~' interim number, so numbers may be swapped)
    SET v_json = IF(p_procid = 'REPLACE_KHATNUMBER01', JSON_OBJECT('tbl1', JSON_ARRAY(JSON_OBJECT('ekhtnum', p_03, 'khtnum', p_04))), p_xml01);
    CREATE OR REPLACE TEMPORARY TABLE tmp_rn AS
    SELECT ekhtnum, khtnum FROM JSON_TABLE(v_json, '$.tbl1[*]' COLUMNS (ekhtnum VARCHAR(20) PATH '$.ekhtnum', khtnum VARCHAR(20) PATH '$.khtnum')) j;
    SET v_sts = (SELECT r.ekhtnum FROM tmp_rn r LEFT JOIN dbo_lis.khtinf k ON k.comcod = p_comcod AND k.rsnum = p_01
                    AND k.unitcod = p_02 AND k.khtnum = r.ekhtnum
                  WHERE k.khtnum IS NULL OR p_procid = 'REASSIGN_KHATIAN_NUM01' AND k.khtstatus <> 'খসড়া প্রকাশনা স্তর' LIMIT 1);
    SET v_new = (SELECT k.khtnum FROM dbo_lis.khtinf k JOIN tmp_rn r ON r.khtnum = k.khtnum
                  WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02
                    AND k.khtnum NOT IN (SELECT j.ekhtnum FROM JSON_TABLE(v_json, '$.tbl1[*]' COLUMNS (ekhtnum VARCHAR(20) PATH '$.ekhtnum')) j) LIMIT 1);
    IF v_sts IS NOT NULL THEN
      SET v_msg = CONCAT('খতিয়ান নম্বর - ', dbo.fn_num_e2b(v_sts),
                         IF(p_procid = 'REPLACE_KHATNUMBER01', ' তথ্যভান্ডারে পাওয়া যায় নাই।', ' খসড়া প্রকাশনা স্তর -এ পাওয়া যায় নাই।'));
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    ELSEIF v_new IS NOT NULL THEN
      SET v_msg = CONCAT('খতিয়ান নম্বর - ', dbo.fn_num_e2b(v_new), ' পূর্বেই তথ্যভান্ডারে আছে।');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    END IF;
    UPDATE dbo_lis.khtinf k JOIN tmp_rn r ON r.ekhtnum = k.khtnum
       SET k.ekhtnum = IF(p_procid = 'REASSIGN_KHATIAN_NUM01', r.ekhtnum, IF(k.ekhtnum = r.ekhtnum, r.khtnum, k.ekhtnum)),
           k.khtnum = CONCAT('~', r.khtnum)
     WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02;
    UPDATE dbo_lis.khtowner k JOIN tmp_rn r ON r.ekhtnum = k.khtnum SET k.khtnum = CONCAT('~', r.khtnum)
     WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02;
    UPDATE dbo_lis.khtplot k JOIN tmp_rn r ON r.ekhtnum = k.khtnum SET k.khtnum = CONCAT('~', r.khtnum)
     WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02;
    UPDATE dbo_lis.khtbkp k JOIN tmp_rn r ON r.ekhtnum = k.khtnum SET k.khtnum = CONCAT('~', r.khtnum)
     WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02;
    UPDATE dbo_lis.khtstage k JOIN tmp_rn r ON r.ekhtnum = k.khtnum SET k.khtnum = CONCAT('~', r.khtnum)
     WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02;
    UPDATE dbo_lis.khtinf SET khtnum = SUBSTR(khtnum, 2) WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum LIKE '~%';
    UPDATE dbo_lis.khtowner SET khtnum = SUBSTR(khtnum, 2) WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum LIKE '~%';
    UPDATE dbo_lis.khtplot SET khtnum = SUBSTR(khtnum, 2) WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum LIKE '~%';
    UPDATE dbo_lis.khtbkp SET khtnum = SUBSTR(khtnum, 2) WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum LIKE '~%';
    UPDATE dbo_lis.khtstage SET khtnum = SUBSTR(khtnum, 2) WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum LIKE '~%';
    IF p_procid = 'REASSIGN_KHATIAN_NUM01' THEN
      -- the draft publication is done for the mouza and all its khatians
      UPDATE dbo_lis.khtinf SET khtstatus = 'খসড়া প্রকাশনা সম্পাদিত'
       WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtstatus = 'খসড়া প্রকাশনা স্তর';
      UPDATE dbo_lis.rsmouza SET ursstatus = 'খসড়া প্রকাশনা সম্পাদিত' WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02;
    END IF;
    SELECT k.khtnum, k.ekhtnum, k.khtstatus FROM dbo_lis.khtinf k JOIN tmp_rn r ON r.khtnum = k.khtnum
     WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02;
    DROP TEMPORARY TABLE tmp_rn;

  ELSEIF p_procid = 'DELETE_KHATIAN_INFO01' THEN
    -- parm01..03 the khatian (parm04..06 audit): header, owners, plots and sign-offs go; its backups stay
    IF NOT EXISTS (SELECT 1 FROM dbo_lis.khtinf WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03) THEN
      SET v_msg = CONCAT('খতিয়ান নম্বর - ', dbo.fn_num_e2b(IFNULL(p_03, '')), ' তথ্যভান্ডারে পাওয়া যায় নাই।');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    END IF;
    DELETE FROM dbo_lis.khtowner WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
    DELETE FROM dbo_lis.khtplot WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
    DELETE FROM dbo_lis.khtstage WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
    DELETE FROM dbo_lis.khtinf WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03;
    SELECT p_03 AS khtnum, ROW_COUNT() AS deleted;

  ELSEIF p_procid = 'FINALPUB_KHATIAN_INFO01' THEN
    -- {"tbl1":[{kn}]}: khatians in চূড়ান্ত প্রকাশনা স্তর become চূড়ান্ত প্রকাশনা সম্পাদিত
    SET v_sts = (SELECT j.kn FROM JSON_TABLE(p_xml01, '$.tbl1[*]' COLUMNS (kn VARCHAR(20) PATH '$.kn')) j
                   LEFT JOIN dbo_lis.khtinf k ON k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02 AND k.khtnum = j.kn
                  WHERE IFNULL(k.khtstatus, '') <> 'চূড়ান্ত প্রকাশনা স্তর' LIMIT 1);
    IF v_sts IS NOT NULL THEN
      SET v_msg = CONCAT('খতিয়ান নম্বর - ', dbo.fn_num_e2b(v_sts), ' চূড়ান্ত প্রকাশনা স্তর -এ পাওয়া যায় নাই।');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    END IF;
    UPDATE dbo_lis.khtinf k JOIN JSON_TABLE(p_xml01, '$.tbl1[*]' COLUMNS (kn VARCHAR(20) PATH '$.kn')) j ON j.kn = k.khtnum
       SET k.khtstatus = 'চূড়ান্ত প্রকাশনা সম্পাদিত'
     WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02;
    SELECT ROW_COUNT() AS khtcount;

  -- ELSEIF p_procid = '...' THEN
  ELSE
    SET v_msg = CONCAT('ProcID ', IFNULL(p_procid, 'NULL'), ' is not held by dbo_lis.SP_LIS_ENTRY_KHATIAN_01');
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
  END IF;
END$$
DELIMITER ;
