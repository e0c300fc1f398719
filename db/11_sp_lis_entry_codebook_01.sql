-- dbo.SP_LIS_ENTRY_CODEBOOK_01: code-book writes (contract/procedures.md section 2.2).
-- Parameters: one per field of ProcessAccessParams, in its order; every branch returns the row it wrote.
DELIMITER $$
CREATE PROCEDURE dbo.SP_LIS_ENTRY_CODEBOOK_01(
  IN p_comcod VARCHAR(10), IN p_procname VARCHAR(100), IN p_procid VARCHAR(100),
  IN p_xml01 LONGTEXT, IN p_xml02 LONGTEXT, IN p_bin01 LONGBLOB,
  IN p_01 TEXT, IN p_02 TEXT, IN p_03 TEXT, IN p_04 TEXT, IN p_05 TEXT,
  IN p_06 TEXT, IN p_07 TEXT, IN p_08 TEXT, IN p_09 TEXT, IN p_10 TEXT,
  IN p_11 TEXT, IN p_12 TEXT, IN p_13 TEXT, IN p_14 TEXT, IN p_15 TEXT,
  IN p_16 TEXT, IN p_17 TEXT, IN p_18 TEXT, IN p_19 TEXT, IN p_20 TEXT)
BEGIN
  DECLARE v_msg VARCHAR(500);
  DECLARE v_mode VARCHAR(20);
  DECLARE v_exists INT;

  -- Add/Edit mode of the code-book writes: parm10 ('Add' / 'Edit'); parm01 for the users ('ADDNEW' / 'EDITEXIST')
  SET v_mode = UPPER(IF(p_procid = 'UPDATE_USERINF01', p_01, p_10));
  IF p_procid IN ('UPDATE_RESINF01', 'UPDATE_USERINF01', 'UPDATE_COMPSEC01', 'UPDATE_LUSECODE01', 'UPDATE_AREACODE01')
     AND IFNULL(v_mode, '') NOT IN ('ADD', 'EDIT', 'ADDNEW', 'EDITEXIST') THEN
    SET v_msg = CONCAT('Unknown update mode ', IFNULL(v_mode, 'NULL'), ' for ', p_procid);
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
  END IF;

  IF p_procid = 'UPDATE_RESINF01' THEN
    SELECT COUNT(*) INTO v_exists FROM dbo.resinf WHERE comcod = p_comcod AND rescode = p_01;
    IF v_mode = 'ADD' AND v_exists > 0 THEN
      SET v_msg = CONCAT('Code ', p_01, ' already exists');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    ELSEIF v_mode = 'EDIT' AND v_exists = 0 THEN
      SET v_msg = CONCAT('Code ', IFNULL(p_01, 'NULL'), ' does not exist');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    ELSEIF v_mode = 'ADD' THEN
      INSERT INTO dbo.resinf (comcod, rescode, resdesc, restype, restdes, resunit)
      VALUES (p_comcod, p_01, IFNULL(p_02, ''), IFNULL(p_03, ''), IFNULL(p_04, ''), IFNULL(p_05, ''));
    ELSE
      UPDATE dbo.resinf SET resdesc = IFNULL(p_02, ''), restype = IFNULL(p_03, ''), restdes = IFNULL(p_04, ''),
             resunit = IFNULL(p_05, ''), rowtime = NOW()
       WHERE comcod = p_comcod AND rescode = p_01;
    END IF;
    SELECT comcod, rescode, resdesc, restype, restdes, resunit, rowid, rowtime
      FROM dbo.resinf WHERE comcod = p_comcod AND rescode = p_01;

  ELSEIF p_procid = 'UPDATE_USERINF01' THEN
    -- parm02 rescode, parm03 signinnam, parm04 userpass (stored as sent), parm05 userrmrk, parmBin01 permissions blob
    SELECT COUNT(*) INTO v_exists FROM dbo.appuser WHERE comcod = p_comcod AND rescode = p_02;
    IF v_mode = 'ADDNEW' AND v_exists > 0 THEN
      SET v_msg = CONCAT('User ', p_02, ' already exists');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    ELSEIF v_mode = 'EDITEXIST' AND v_exists = 0 THEN
      SET v_msg = CONCAT('User ', IFNULL(p_02, 'NULL'), ' does not exist');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    ELSEIF EXISTS (SELECT 1 FROM dbo.appuser WHERE comcod = p_comcod AND signinnam = p_03 AND rescode <> p_02) THEN
      SET v_msg = CONCAT('Sign-in name ', p_03, ' is taken by another user');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    ELSEIF v_mode = 'ADDNEW' THEN
      INSERT INTO dbo.appuser (comcod, rescode, signinnam, userpass, userrmrk, perdesc)
      VALUES (p_comcod, p_02, p_03, IFNULL(p_04, ''), IFNULL(p_05, ''), p_bin01);
    ELSE
      UPDATE dbo.appuser SET signinnam = p_03, userpass = IFNULL(p_04, ''), userrmrk = IFNULL(p_05, ''),
             perdesc = p_bin01, rowtime = NOW()
       WHERE comcod = p_comcod AND rescode = p_02;
    END IF;
    SELECT comcod, rescode, signinnam, userrmrk, rowtime FROM dbo.appuser WHERE comcod = p_comcod AND rescode = p_02;

  ELSEIF p_procid = 'UPDATE_USERLOGS01' THEN
    -- parm01 logbyid, parm02 logses, parm03 logtrm, parm04 trnnum, parm05 logref, parmXml01 logdata
    INSERT INTO dbo.userlog (comcod, logbyid, logses, logtrm, trnnum, logref, logdata)
    VALUES (p_comcod, IFNULL(p_01, ''), IFNULL(p_02, ''), IFNULL(p_03, ''), IFNULL(p_04, ''), IFNULL(p_05, ''), p_xml01);
    SELECT logsl, logtime FROM dbo.userlog WHERE logsl = LAST_INSERT_ID();

  ELSEIF p_procid = 'UPDATE_COMPSEC01' THEN
    -- parm01 sectcod, parm02 sectname, parm03 sectdesc
    SELECT COUNT(*) INTO v_exists FROM dbo.compsect WHERE comcod = p_comcod AND sectcod = p_01;
    IF v_mode = 'ADD' AND v_exists > 0 THEN
      SET v_msg = CONCAT('Section ', p_01, ' already exists');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    ELSEIF v_mode = 'EDIT' AND v_exists = 0 THEN
      SET v_msg = CONCAT('Section ', IFNULL(p_01, 'NULL'), ' does not exist');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    ELSEIF v_mode = 'ADD' THEN
      INSERT INTO dbo.compsect (comcod, sectcod, sectname, sectdesc) VALUES (p_comcod, p_01, IFNULL(p_02, ''), IFNULL(p_03, ''));
    ELSE
      UPDATE dbo.compsect SET sectname = IFNULL(p_02, ''), sectdesc = IFNULL(p_03, ''), rowtime = NOW()
       WHERE comcod = p_comcod AND sectcod = p_01;
    END IF;
    SELECT comcod, sectcod, sectname, sectdesc, rowid FROM dbo.compsect WHERE comcod = p_comcod AND sectcod = p_01;

  ELSEIF p_procid = 'UPDATE_LUSECODE01' THEN
    -- parm01 lucode, parm02 luname, parm03 lutype
    SELECT COUNT(*) INTO v_exists FROM dbo.landuse WHERE comcod = p_comcod AND lucode = p_01;
    IF v_mode = 'ADD' AND v_exists > 0 THEN
      SET v_msg = CONCAT('Land-use code ', p_01, ' already exists');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    ELSEIF v_mode = 'EDIT' AND v_exists = 0 THEN
      SET v_msg = CONCAT('Land-use code ', IFNULL(p_01, 'NULL'), ' does not exist');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    ELSEIF v_mode = 'ADD' THEN
      INSERT INTO dbo.landuse (comcod, lucode, luname, lutype) VALUES (p_comcod, p_01, IFNULL(p_02, ''), IFNULL(p_03, ''));
    ELSE
      UPDATE dbo.landuse SET luname = IFNULL(p_02, ''), lutype = IFNULL(p_03, ''), rowtime = NOW()
       WHERE comcod = p_comcod AND lucode = p_01;
    END IF;
    SELECT comcod, lucode, luname, lutype FROM dbo.landuse WHERE comcod = p_comcod AND lucode = p_01;

  ELSEIF p_procid = 'UPDATE_AREACODE01' THEN
    -- parm01 unitcod, parm02 unitnam, parm03 unitrefs, parm04 resanum, parm05 geocode, parm06 areatype
    SELECT COUNT(*) INTO v_exists FROM dbo.areainf WHERE comcod = p_comcod AND unitcod = p_01;
    IF v_mode = 'ADD' AND v_exists > 0 THEN
      SET v_msg = CONCAT('Area code ', p_01, ' already exists');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    ELSEIF v_mode = 'EDIT' AND v_exists = 0 THEN
      SET v_msg = CONCAT('Area code ', IFNULL(p_01, 'NULL'), ' does not exist');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    ELSEIF v_mode = 'ADD' THEN
      INSERT INTO dbo.areainf (comcod, unitcod, unitnam, unitrefs, resanum, geocode, areatype)
      VALUES (p_comcod, p_01, IFNULL(p_02, ''), IFNULL(p_03, ''), IFNULL(p_04, ''), IFNULL(p_05, ''), IFNULL(p_06, ''));
    ELSE
      UPDATE dbo.areainf SET unitnam = IFNULL(p_02, ''), unitrefs = IFNULL(p_03, ''), resanum = IFNULL(p_04, ''),
             geocode = IFNULL(p_05, ''), areatype = IFNULL(p_06, ''), rowtime = NOW()
       WHERE comcod = p_comcod AND unitcod = p_01;
    END IF;
    SELECT comcod, unitcod, unitnam, unitrefs, resanum, geocode, areatype, rowid, rowtime
      FROM dbo.areainf WHERE comcod = p_comcod AND unitcod = p_01;

  ELSE
    SET v_msg = CONCAT('ProcID ', IFNULL(p_procid, 'NULL'), ' is not held by dbo.SP_LIS_ENTRY_CODEBOOK_01');
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
  END IF;
END$$
DELIMITER ;
