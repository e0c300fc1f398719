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

  -- ELSEIF p_procid = '...' THEN
  ELSE
    SET v_msg = CONCAT('ProcID ', IFNULL(p_procid, 'NULL'), ' is not held by dbo_lis.SP_LIS_ENTRY_KHATIAN_01');
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
  END IF;
END$$
DELIMITER ;
