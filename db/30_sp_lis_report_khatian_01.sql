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
    -- parm01 rsnum, parm02 mouza, parm03 category / stage text, parm04 user ('' = all); khtrmrks: entered (khtinf)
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
     WHERE s.comcod = p_comcod AND s.rsnum = p_01 AND s.unitcod = p_02 AND s.khtcat = p_03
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
  -- ELSEIF p_procid = '...' THEN
  ELSE
    SET v_msg = CONCAT('ProcID ', IFNULL(p_procid, 'NULL'), ' is not held by dbo_lis.SP_LIS_REPORT_KHATIAN_01');
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
  END IF;
END$$
DELIMITER ;
