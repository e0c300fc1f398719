-- dbo.SP_LIS_REPORT_CODEBOOK_01: code-book reads (contract/procedures.md section 2.1).
-- Parameters: one per field of ProcessAccessParams, in its order; an unknown ProcID is refused.
DELIMITER $$
CREATE PROCEDURE dbo.SP_LIS_REPORT_CODEBOOK_01(
  IN p_comcod VARCHAR(10), IN p_procname VARCHAR(100), IN p_procid VARCHAR(100),
  IN p_xml01 LONGTEXT, IN p_xml02 LONGTEXT, IN p_bin01 LONGBLOB,
  IN p_01 TEXT, IN p_02 TEXT, IN p_03 TEXT, IN p_04 TEXT, IN p_05 TEXT,
  IN p_06 TEXT, IN p_07 TEXT, IN p_08 TEXT, IN p_09 TEXT, IN p_10 TEXT,
  IN p_11 TEXT, IN p_12 TEXT, IN p_13 TEXT, IN p_14 TEXT, IN p_15 TEXT,
  IN p_16 TEXT, IN p_17 TEXT, IN p_18 TEXT, IN p_19 TEXT, IN p_20 TEXT)
BEGIN
  DECLARE v_msg VARCHAR(500);
  DECLARE v_rescode CHAR(12);
  DECLARE v_ses BIGINT;

  IF p_procid = 'COMPBRNSECLIST01' THEN
    IF NOT EXISTS (SELECT 1 FROM dbo.compinf WHERE comcod = p_comcod) THEN
      SET v_msg = CONCAT('Company ', IFNULL(p_comcod, 'NULL'), ' is not in the database');
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
    END IF;
    SELECT comcod, comsnam, comnam, comadd1, comadd2, comadd3, comadd4, sisterof, activcom, comsl,
           CAST(comsl AS CHAR) AS slnum, comlogo, comlabel, comcpcod
      FROM dbo.compinf WHERE comcod = p_comcod;
    SELECT comcod, brncod, brnsnam, brnnam, brnadd, brntel, brnactive, brntype, brnsl, brnlogo, brnlabel
      FROM dbo.compbrn WHERE comcod = p_comcod ORDER BY brnsl, brncod;
    SELECT comcod, sectcod, sectname, sectdesc, rowid
      FROM dbo.compsect WHERE comcod = p_comcod ORDER BY sectcod;

  ELSEIF p_procid = 'RESCODLIST01' THEN
    -- parm01: rescode prefix or LIKE pattern ('9[56]%'); parm02: the levels (1..5) to return
    SELECT CAST(ROW_NUMBER() OVER (ORDER BY rescode) AS CHAR) AS slnum, comcod, rescode, resdesc, restype, restdes,
           resunit, rowid, rowtime,
           CONCAT_WS('-', SUBSTR(rescode, 1, 2), SUBSTR(rescode, 3, 2), SUBSTR(rescode, 5, 3), SUBSTR(rescode, 8, 2),
                     SUBSTR(rescode, 10, 3)) AS rescode1,
           CONCAT(dbo.fn_num_e2b(SUBSTR(rescode, 7, 6)), ' ', resdesc) AS resdesc1
      FROM dbo.resinf
     WHERE comcod = p_comcod AND rescode REGEXP dbo.fn_like2regex(p_01)
       AND INSTR(IFNULL(p_02, '12345'),
                 CASE WHEN SUBSTR(rescode, 3) = '0000000000' THEN '1' WHEN SUBSTR(rescode, 5) = '00000000' THEN '2'
                      WHEN SUBSTR(rescode, 8) = '00000' THEN '3' WHEN SUBSTR(rescode, 10) = '000' THEN '4' ELSE '5' END) > 0
     ORDER BY rescode;

  ELSEIF p_procid = 'USERSIGNIN01' THEN
    -- parm01 sign-in name, parm02 encoded password (compared as is), parm03 terminal, parm04/05 new password twice
    SELECT rescode INTO v_rescode FROM dbo.appuser
     WHERE comcod = p_comcod AND signinnam = p_01 AND BINARY userpass = BINARY p_02;
    IF v_rescode IS NOT NULL THEN
      IF IFNULL(p_04, '') <> '' AND BINARY p_04 = BINARY p_05 THEN
        UPDATE dbo.appuser SET userpass = p_04 WHERE comcod = p_comcod AND rescode = v_rescode;
      END IF;
      INSERT INTO dbo.usersession (comcod, rescode, terminalid) VALUES (p_comcod, v_rescode, IFNULL(p_03, ''));
      SET v_ses = LAST_INSERT_ID();
    END IF;
    SELECT u.comcod, u.rescode, u.signinnam, u.userpass, u.userrmrk, IFNULL(r.restdes, '') AS namesub,
           IFNULL(r.resdesc, u.signinnam) AS username, CAST(v_ses AS CHAR) AS sessionID, IFNULL(p_03, '') AS terminalID
      FROM dbo.appuser u LEFT JOIN dbo.resinf r ON r.comcod = u.comcod AND r.rescode = u.rescode
     WHERE u.comcod = p_comcod AND u.rescode = v_rescode;
    SELECT perdesc FROM dbo.appuser WHERE comcod = p_comcod AND rescode = v_rescode;

  ELSEIF p_procid = 'DOCSURLINF01' THEN
    SELECT comcod, realhttp, localhttp, realftp, localftp, realip, localip, servernam, usernam, passwrd, ftpdir,
           virtualdir, realip_ftp, localip_ftp, realip_virtualdir, localip_virtualdir
      FROM dbo.docsurlinf WHERE comcod = p_comcod;

  ELSEIF p_procid = 'APPUSERLIST01' THEN
    SELECT CAST(ROW_NUMBER() OVER (ORDER BY u.rescode) AS CHAR) AS slnum, u.rescode, u.signinnam,
           CASE WHEN u.rescode LIKE '9506008%' THEN ''
                ELSE CONCAT_WS(', ', NULLIF(r.resdesc, ''), NULLIF(r.restdes, '')) END AS namedsg,
           u.userrmrk, u.userpass
      FROM dbo.appuser u LEFT JOIN dbo.resinf r ON r.comcod = u.comcod AND r.rescode = u.rescode
     WHERE u.comcod = p_comcod AND u.rescode REGEXP dbo.fn_like2regex(p_01)
     ORDER BY u.rescode;

  ELSEIF p_procid = 'USERLOGLIST01' THEN
    -- parm01 user, parm02/03 dates dd-MMM-yyyy, parm04 terminal, parm05..07 texts the log reference contains
    SELECT CAST(ROW_NUMBER() OVER (ORDER BY l.logsl) AS CHAR) AS slnum, l.comcod, l.logsl,
           DATE_FORMAT(l.logtime, '%d-%b-%Y %h:%i:%s %p') AS logtime, l.logbyid,
           IFNULL(r.resdesc, '') AS logbyname, IFNULL(u.signinnam, '') AS signinnam, l.logses, l.logtrm, l.trnnum, l.logref
      FROM dbo.userlog l
      LEFT JOIN dbo.resinf r ON r.comcod = l.comcod AND r.rescode = l.logbyid
      LEFT JOIN dbo.appuser u ON u.comcod = l.comcod AND u.rescode = l.logbyid
     WHERE l.comcod = p_comcod AND l.logbyid LIKE IFNULL(p_01, '%')
       AND l.logtime >= STR_TO_DATE(p_02, '%d-%b-%Y')
       AND l.logtime < STR_TO_DATE(p_03, '%d-%b-%Y') + INTERVAL 1 DAY
       AND l.logtrm LIKE IFNULL(p_04, '%')
       AND l.logref LIKE CONCAT('%', IFNULL(p_05, ''), '%') AND l.logref LIKE CONCAT('%', IFNULL(p_06, ''), '%')
       AND l.logref LIKE CONCAT('%', IFNULL(p_07, ''), '%')
     ORDER BY l.logsl;

  ELSEIF p_procid = 'LANDAREALIST01' THEN
    -- parm01 unitcod prefix pattern, parm02 level: 1 division, 2 district, 3 thana, 4 mouza
    SELECT CAST(ROW_NUMBER() OVER (ORDER BY unitcod) AS CHAR) AS slnum, comcod, unitcod, unitnam, unitrefs,
           '' AS ursstatus, resanum, geocode, areatype,
           IFNULL(ELT(areatype, 'বিভাগ', 'জেলা', 'থানা', 'মৌজা'), '') AS areatypedes, rowid,
           CASE lvl WHEN 1 THEN '' WHEN 2 THEN CONCAT(LEFT(unitcod, 2), '0000000')
                    WHEN 3 THEN CONCAT(LEFT(unitcod, 4), '00000') ELSE CONCAT(LEFT(unitcod, 6), '000') END AS unitcod1,
           CASE WHEN lvl < 4 THEN CONCAT(dbo.fn_num_e2b(SUBSTR(unitcod, lvl * 2 - 1, 2)), ' - ', unitnam)
                ELSE CONCAT(dbo.fn_num_e2b(LPAD(unitrefs, 3, '0')), ' - ', unitnam) END AS unitdesc1,
           unitnam AS unitdesc2, '' AS fbold, '' AS fcolor
      FROM (SELECT a.*, CASE WHEN SUBSTR(unitcod, 3) = '0000000' THEN 1 WHEN SUBSTR(unitcod, 5) = '00000' THEN 2
                             WHEN SUBSTR(unitcod, 7) = '000' THEN 3 ELSE 4 END AS lvl
              FROM dbo.areainf a WHERE comcod = p_comcod) t
     WHERE unitcod LIKE IFNULL(p_01, '%') AND lvl = p_02
     ORDER BY unitcod;

  ELSEIF p_procid = 'LANDTYPELIST01' THEN
    SELECT ltcode, ltname, ptitle, CONCAT(dbo.fn_num_e2b(ltcode), ' - ', ltname) AS ltdesc
      FROM dbo.landtype WHERE comcod = p_comcod ORDER BY ltcode;

  ELSEIF p_procid = 'LANDUSELIST01' THEN
    SELECT CAST(ROW_NUMBER() OVER (ORDER BY s.lucode) AS CHAR) AS slnum, CONCAT(LEFT(s.lucode, 2), '000') AS mlucode, IFNULL(m.luname, '') AS mluname,
           s.lucode, dbo.fn_num_e2b(s.lucode) AS lucodeb, s.luname, s.lutype,
           CONCAT(dbo.fn_num_e2b(s.lucode), ' - ', s.luname) AS ludesc
      FROM dbo.landuse s
      LEFT JOIN dbo.landuse m ON m.comcod = s.comcod AND m.lucode = CONCAT(LEFT(s.lucode, 2), '000')
     WHERE s.comcod = p_comcod AND s.lucode NOT LIKE '__000'
     ORDER BY s.lucode;
    SELECT lucode AS mlucode, luname AS mluname
      FROM dbo.landuse WHERE comcod = p_comcod AND lucode LIKE '__000' AND lucode <> '00000' ORDER BY lucode;

  ELSE
    SET v_msg = CONCAT('ProcID ', IFNULL(p_procid, 'NULL'), ' is not held by dbo.SP_LIS_REPORT_CODEBOOK_01');
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
  END IF;
END$$
DELIMITER ;
