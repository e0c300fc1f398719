-- dbo_lis.SP_LIS_REPORT_KHATIAN_02: the ProcIDs of contract/procedures.md section 2.3.
-- Parameters: one per field of ProcessAccessParams, in its order (comCod, ProcName, ProcID, parmXml01, parmXml02,
-- parmBin01, parm01..parm20); parmXml01/02 arrive as Newtonsoft JSON {"<table>":[{...}]} (read with JSON_TABLE).
-- Each branch is an ELSEIF on p_procid and returns at least one result set; an unknown ProcID is refused.
-- Areas: numbers stored with English digits; print data shows them with Bangla digits (dbo.fn_num_e2b).
DELIMITER $$
CREATE PROCEDURE dbo_lis.SP_LIS_REPORT_KHATIAN_02(
  IN p_comcod VARCHAR(10), IN p_procname VARCHAR(100), IN p_procid VARCHAR(100),
  IN p_xml01 LONGTEXT, IN p_xml02 LONGTEXT, IN p_bin01 LONGBLOB,
  IN p_01 TEXT, IN p_02 TEXT, IN p_03 TEXT, IN p_04 TEXT, IN p_05 TEXT,
  IN p_06 TEXT, IN p_07 TEXT, IN p_08 TEXT, IN p_09 TEXT, IN p_10 TEXT,
  IN p_11 TEXT, IN p_12 TEXT, IN p_13 TEXT, IN p_14 TEXT, IN p_15 TEXT,
  IN p_16 TEXT, IN p_17 TEXT, IN p_18 TEXT, IN p_19 TEXT, IN p_20 TEXT)
BEGIN
  DECLARE v_msg VARCHAR(500);

  -- the print data needs the khatian
  IF p_procid IN ('KHATIANPRINT01', 'DRAFTKHATIAN01') AND NOT EXISTS (SELECT 1 FROM dbo_lis.khtinf
       WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03) THEN
    SET v_msg = CONCAT('খতিয়ান নম্বর - ', dbo.fn_num_e2b(IFNULL(p_03, '')), ' তথ্যভান্ডারে পাওয়া যায় নাই।');
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
  END IF;

  IF FALSE THEN
    DO 0;
  ELSEIF p_procid = 'KHATIANLIST01' THEN
    -- parm01 rsnum, parm02 mouza, parm03 sheet ('' all), parm04 ltcode or '%', parm05 status or '%'
    SELECT 0 AS mark1, CAST(ROW_NUMBER() OVER (ORDER BY t.kord, t.khtnum) AS CHAR) AS slnum, t.*,
           dbo.fn_num_e2b(t.tkpltarea) AS tkpltareab, dbo.fn_num_e2b(FLOOR(t.tkpltarea)) AS tkpltareab1,
           dbo.fn_num_e2b(SUBSTRING_INDEX(t.tkpltarea, '.', -1)) AS tkpltareab2
      FROM (SELECT k.comcod, k.rsnum, k.unitcod, k.shetnum, dbo.fn_num_e2b(k.shetnum) AS shetnumb, k.khtnum,
                   dbo.fn_num_e2b(k.khtnum) AS khtnumb, k.ekhtnum, dbo.fn_num_e2b(k.ekhtnum) AS ekhtnumb, k.pkhtnum,
                   k.khtstatus, k.khtstatus AS khtstatusp, k.ltcode, IFNULL(lt.ltname, '') AS ltname,
                   IFNULL((SELECT GROUP_CONCAT(o.ownname ORDER BY o.ownrgrp, o.ownrnum SEPARATOR ', ') FROM dbo_lis.khtowner o
                            WHERE o.comcod = k.comcod AND o.rsnum = k.rsnum AND o.unitcod = k.unitcod AND o.khtnum = k.khtnum), '') AS ownname,
                   IFNULL((SELECT o.address01 FROM dbo_lis.khtowner o WHERE o.comcod = k.comcod AND o.rsnum = k.rsnum
                             AND o.unitcod = k.unitcod AND o.khtnum = k.khtnum ORDER BY o.ownrgrp, o.ownrnum LIMIT 1), '') AS address01,
                   CAST(IFNULL((SELECT SUM(p.kpltarea) FROM dbo_lis.khtplot p WHERE p.comcod = k.comcod AND p.rsnum = k.rsnum
                             AND p.unitcod = k.unitcod AND p.khtnum = k.khtnum), 0) AS DECIMAL(18,4)) AS tkpltarea,
                   k.usrid, IFNULL(u.signinnam, '') AS signinnam, k.usrses, k.termid,
                   DATE_FORMAT(k.rowtime, '%d-%b-%Y %h:%i %p') AS rowtime,
                   CASE k.khtver WHEN 0 THEN 'DarkBlue' WHEN 1 THEN 'Red' WHEN 2 THEN 'Maroon' WHEN 3 THEN 'DarkViolet'
                                 ELSE 'Black' END AS khtstatus_color,
                   CASE k.khtver WHEN 0 THEN 'DarkBlue' WHEN 1 THEN 'Red' WHEN 2 THEN 'Maroon' WHEN 3 THEN 'DarkViolet'
                                 ELSE 'Black' END AS khtstatusp_color,
                   CAST(REPLACE(k.khtnum, '/', '.') AS DECIMAL(20,6)) AS kord
              FROM dbo_lis.khtinf k
              LEFT JOIN dbo.landtype lt ON lt.comcod = k.comcod AND lt.ltcode = k.ltcode
              LEFT JOIN dbo.appuser u ON u.comcod = k.comcod AND u.rescode = k.usrid
             WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02
               AND (IFNULL(p_03, '') = '' OR k.shetnum = p_03)
               AND k.ltcode LIKE IFNULL(p_04, '%') AND k.khtstatus LIKE IFNULL(p_05, '%')) t
     ORDER BY t.kord, t.khtnum;

  ELSEIF p_procid = 'ENTPLOTLIST01' THEN
    -- plot lines of the mouza's khatians; parm03 sheet ('' all)
    SELECT k.comcod, k.unitcod, CAST(ROW_NUMBER() OVER (ORDER BY CAST(REPLACE(p.pltnum, '/', '.') AS DECIMAL(20,6)),
             CAST(REPLACE(k.khtnum, '/', '.') AS DECIMAL(20,6)), p.slnum) AS CHAR) AS slnum,
           p.pltnum, p.lucode, IFNULL(l.luname, '') AS luname, k.khtnum, k.pkhtnum, p.tpltarea, p.khtshare, p.kpltarea,
           IFNULL((SELECT GROUP_CONCAT(o.ownname ORDER BY o.ownrgrp, o.ownrnum SEPARATOR ', ') FROM dbo_lis.khtowner o
                    WHERE o.comcod = k.comcod AND o.rsnum = k.rsnum AND o.unitcod = k.unitcod AND o.khtnum = k.khtnum), '') AS ownname,
           IFNULL((SELECT o.address01 FROM dbo_lis.khtowner o WHERE o.comcod = k.comcod AND o.rsnum = k.rsnum
                     AND o.unitcod = k.unitcod AND o.khtnum = k.khtnum ORDER BY o.ownrgrp, o.ownrnum LIMIT 1), '') AS address01,
           p.kpltrmrk, p.skhtnum, p.spltnum, p.cpltnum
      FROM dbo_lis.khtinf k
      JOIN dbo_lis.khtplot p ON p.comcod = k.comcod AND p.rsnum = k.rsnum AND p.unitcod = k.unitcod AND p.khtnum = k.khtnum
      LEFT JOIN dbo.landuse l ON l.comcod = p.comcod AND l.lucode = p.lucode
     WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02 AND (IFNULL(p_03, '') = '' OR k.shetnum = p_03)
     ORDER BY CAST(REPLACE(p.pltnum, '/', '.') AS DECIMAL(20,6)), CAST(REPLACE(k.khtnum, '/', '.') AS DECIMAL(20,6)), p.slnum;

  ELSEIF p_procid = 'KHATVERIFY01' THEN
    -- T0 per sheet; T1 plots whose khatian lines disagree on the plot area (A) or whose khatian areas do not add up
    -- to it (B); T2 khatians without plot lines; T3 plots of the sheet plot lists that no khatian holds
    DROP TEMPORARY TABLE IF EXISTS tmp_kv;
    CREATE TEMPORARY TABLE tmp_kv AS
    SELECT k.rsnum, k.unitcod, k.shetnum, k.khtnum, p.pltnum, p.tpltarea, p.khtshare, p.kpltarea
      FROM dbo_lis.khtinf k
      JOIN dbo_lis.khtplot p ON p.comcod = k.comcod AND p.rsnum = k.rsnum AND p.unitcod = k.unitcod AND p.khtnum = k.khtnum
     WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02;
    SELECT k.rsnum, k.unitcod, k.shetnum, COUNT(*) AS khtcount,
           MIN(CAST(SUBSTRING_INDEX(k.khtnum, '/', 1) AS UNSIGNED)) AS minkhtno, MAX(CAST(SUBSTRING_INDEX(k.khtnum, '/', 1) AS UNSIGNED)) AS maxkhtno,
           IFNULL(MAX(v.pltcount), 0) AS pltcount, IFNULL(MAX(v.minpltno), 0) AS minpltno, IFNULL(MAX(v.maxpltno), 0) AS maxpltno,
           CAST(IFNULL(MAX(v.tkpltarea), 0) AS DECIMAL(18,4)) AS tkpltarea
      FROM dbo_lis.khtinf k
      LEFT JOIN (SELECT shetnum, COUNT(DISTINCT pltnum) AS pltcount, MIN(CAST(SUBSTRING_INDEX(pltnum, '/', 1) AS UNSIGNED)) AS minpltno,
                        MAX(CAST(SUBSTRING_INDEX(pltnum, '/', 1) AS UNSIGNED)) AS maxpltno, SUM(kpltarea) AS tkpltarea
                   FROM tmp_kv GROUP BY shetnum) v ON v.shetnum = k.shetnum
     WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02
     GROUP BY k.rsnum, k.unitcod, k.shetnum ORDER BY k.shetnum;
    SELECT 'A-TPLT-MISMATCH' AS group1, v.rsnum, v.unitcod, v.shetnum, v.pltnum, v.tpltarea, v.khtshare, v.kpltarea, v.khtnum
      FROM tmp_kv v
      JOIN (SELECT shetnum, pltnum FROM tmp_kv GROUP BY shetnum, pltnum HAVING MIN(tpltarea) <> MAX(tpltarea)) m
        ON m.shetnum = v.shetnum AND m.pltnum = v.pltnum
    UNION ALL
    SELECT 'B-KPLT-MISMATCH', MAX(rsnum), MAX(unitcod), shetnum, pltnum, MAX(tpltarea), SUM(khtshare), SUM(kpltarea),
           GROUP_CONCAT(khtnum ORDER BY khtnum SEPARATOR ', ')
      FROM tmp_kv GROUP BY shetnum, pltnum HAVING SUM(kpltarea) <> MAX(tpltarea)
     ORDER BY 1, 4, 5;
    SELECT k.shetnum, dbo.fn_num_e2b(k.khtnum) AS khtnum
      FROM dbo_lis.khtinf k
     WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02
       AND NOT EXISTS (SELECT 1 FROM tmp_kv v WHERE v.khtnum = k.khtnum)
     ORDER BY k.shetnum, CAST(REPLACE(k.khtnum, '/', '.') AS DECIMAL(20,6));
    SELECT dbo.fn_num_e2b(s.pltnum) AS pltnum
      FROM dbo_lis.sheetplot s
     WHERE s.comcod = p_comcod AND s.rsnum = p_01 AND s.unitcod = p_02
       AND NOT EXISTS (SELECT 1 FROM tmp_kv v WHERE v.shetnum = s.shetnum AND v.pltnum = s.pltnum)
     ORDER BY s.shetnum, CAST(s.pltnum AS UNSIGNED);
    DROP TEMPORARY TABLE tmp_kv;

  ELSEIF p_procid = 'KHATIANPRINT01' THEN
    -- T0 owner and plot lines side by side; T1 header; T2..T6 signers: stage 0, stage 1, last editor, stage 3, stage 4
    WITH o AS (SELECT ROW_NUMBER() OVER (ORDER BY ownrgrp, ownrnum) AS rn, x.* FROM dbo_lis.khtowner x
                WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03),
         p AS (SELECT ROW_NUMBER() OVER (ORDER BY slnum) AS rn, x.*, IFNULL(l.luname, '') AS luname FROM dbo_lis.khtplot x
                 LEFT JOIN dbo.landuse l ON l.comcod = x.comcod AND l.lucode = x.lucode
                WHERE x.comcod = p_comcod AND x.rsnum = p_01 AND x.unitcod = p_02 AND x.khtnum = p_03),
         n AS (SELECT rn FROM o UNION SELECT rn FROM p)
    SELECT p_comcod AS comcod, p_02 AS unitcod, p_03 AS khtnum, dbo.fn_num_e2b(n.rn) AS slnum,
           IFNULL(dbo.fn_num_e2b(o.ownrgrp), '') AS ownrgrp, IFNULL(dbo.fn_num_e2b(o.ownrnum), '') AS ownrnum,
           IFNULL(o.ownname, '') AS ownname, IFNULL(o.gender, '') AS gender, IFNULL(o.nidnum, '') AS nidnum,
           IFNULL(o.bregnum, '') AS bregnum, IFNULL(o.fathernam, '') AS fathernam, IFNULL(o.mothernam, '') AS mothernam,
           IFNULL(o.spousenam, '') AS spousenam, IFNULL(o.phone01, '') AS phone01, IFNULL(o.address01, '') AS address01,
           IFNULL(dbo.fn_num_e2b(o.ownrarea), '') AS ownrarea, IFNULL(p.luname, '') AS luname,
           IFNULL(dbo.fn_num_e2b(p.pltnum), '') AS pltnum, IF(p.lutype = 'কৃষি', p.luname, '') AS kriuse,
           IF(p.lutype = 'অকৃষি', p.luname, '') AS nkriuse, p.tpltarea,
           IFNULL(dbo.fn_num_e2b(FLOOR(p.tpltarea)), '') AS tpltarea1, IFNULL(dbo.fn_num_e2b(SUBSTRING_INDEX(p.tpltarea, '.', -1)), '') AS tpltarea2,
           IFNULL(dbo.fn_num_e2b(p.khtshare), '') AS khtshare, p.kpltarea,
           IFNULL(dbo.fn_num_e2b(FLOOR(p.kpltarea)), '') AS kpltarea1, IFNULL(dbo.fn_num_e2b(SUBSTRING_INDEX(p.kpltarea, '.', -1)), '') AS kpltarea2,
           IFNULL(p.kpltrmrk, '') AS kremark, IFNULL(p.skhtnum, '') AS skhtnum, IFNULL(p.spltnum, '') AS spltnum,
           IFNULL(p.cpltnum, '') AS cpltnum
      FROM n LEFT JOIN o ON o.rn = n.rn LEFT JOIN p ON p.rn = n.rn ORDER BY n.rn;
    SELECT k.comcod, k.rsnum, k.unitcod, IFNULL(dv.unitnam, '') AS divides, IFNULL(ds.unitnam, '') AS distdes,
           IFNULL(th.unitnam, '') AS thanades, IFNULL(mz.unitnam, '') AS mouzades,
           dbo.fn_num_e2b(IFNULL(mz.unitrefs, '')) AS jlnum, IFNULL(mz.resanum, '') AS resanum,
           dbo.fn_num_e2b(k.khtnum) AS khtnum, dbo.fn_num_e2b(k.ekhtnum) AS ekhtnum, dbo.fn_num_e2b(k.pkhtnum) AS pkhtnum,
           IFNULL(r.rsname, '') AS rsname, dbo.fn_num_e2b(k.shetnum) AS shetnum, k.khtstatus,
           dbo.fn_num_e2b(CAST(IFNULL((SELECT SUM(ownrarea) FROM dbo_lis.khtowner o WHERE o.comcod = k.comcod AND o.rsnum = k.rsnum
             AND o.unitcod = k.unitcod AND o.khtnum = k.khtnum), 0) AS DECIMAL(18,3))) AS townrarea,
           dbo.fn_num_e2b(t.tk) AS tkpltarea, dbo.fn_num_e2b(FLOOR(t.tk)) AS tkpltarea1,
           dbo.fn_num_e2b(SUBSTRING_INDEX(t.tk, '.', -1)) AS tkpltarea2
      FROM dbo_lis.khtinf k
      JOIN (SELECT CAST(IFNULL(SUM(kpltarea), 0) AS DECIMAL(18,4)) AS tk FROM dbo_lis.khtplot
             WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03) t
      LEFT JOIN dbo_lis.rsinf r ON r.comcod = k.comcod AND r.rsnum = k.rsnum
      LEFT JOIN dbo.areainf mz ON mz.comcod = k.comcod AND mz.unitcod = k.unitcod
      LEFT JOIN dbo.areainf th ON th.comcod = k.comcod AND th.unitcod = CONCAT(LEFT(k.unitcod, 6), '000')
      LEFT JOIN dbo.areainf ds ON ds.comcod = k.comcod AND ds.unitcod = CONCAT(LEFT(k.unitcod, 4), '00000')
      LEFT JOIN dbo.areainf dv ON dv.comcod = k.comcod AND dv.unitcod = CONCAT(LEFT(k.unitcod, 2), '0000000')
     WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02 AND k.khtnum = p_03;
    SELECT IFNULL(r.resdesc, s.usrid) AS usrname, s.rowtime FROM dbo_lis.khtstage s
      LEFT JOIN dbo.resinf r ON r.comcod = s.comcod AND r.rescode = s.usrid
     WHERE s.comcod = p_comcod AND s.rsnum = p_01 AND s.unitcod = p_02 AND s.khtnum = p_03 AND s.khtstage = 0
     ORDER BY s.stagesl DESC LIMIT 1;
    SELECT IFNULL(r.resdesc, s.usrid) AS usrname, s.rowtime FROM dbo_lis.khtstage s
      LEFT JOIN dbo.resinf r ON r.comcod = s.comcod AND r.rescode = s.usrid
     WHERE s.comcod = p_comcod AND s.rsnum = p_01 AND s.unitcod = p_02 AND s.khtnum = p_03 AND s.khtstage = 1
     ORDER BY s.stagesl DESC LIMIT 1;
    SELECT IFNULL(r.resdesc, k.usrid) AS usrname, k.rowtime FROM dbo_lis.khtinf k
      LEFT JOIN dbo.resinf r ON r.comcod = k.comcod AND r.rescode = k.usrid
     WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02 AND k.khtnum = p_03 AND k.usrid <> '';
    SELECT IFNULL(r.resdesc, s.usrid) AS usrname, s.rowtime FROM dbo_lis.khtstage s
      LEFT JOIN dbo.resinf r ON r.comcod = s.comcod AND r.rescode = s.usrid
     WHERE s.comcod = p_comcod AND s.rsnum = p_01 AND s.unitcod = p_02 AND s.khtnum = p_03 AND s.khtstage = 3
     ORDER BY s.stagesl DESC LIMIT 1;
    SELECT IFNULL(r.resdesc, s.usrid) AS usrname, s.rowtime FROM dbo_lis.khtstage s
      LEFT JOIN dbo.resinf r ON r.comcod = s.comcod AND r.rescode = s.usrid
     WHERE s.comcod = p_comcod AND s.rsnum = p_01 AND s.unitcod = p_02 AND s.khtnum = p_03 AND s.khtstage = 4
     ORDER BY s.stagesl DESC LIMIT 1;

  ELSEIF p_procid = 'DRAFTKHATIAN01' THEN
    -- T0 owners, T1 plots, T2 header
    SELECT rsnum, unitcod, khtnum, ownrgrp, dbo.fn_num_e2b(ownrnum) AS ownrnum, ownname, gender, nidnum, bregnum,
           fathernam, mothernam, spousenam, phone01, address01, ownrarea, dbo.fn_num_e2b(ownrarea) AS ownrarea1
      FROM dbo_lis.khtowner WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03
     ORDER BY ownrgrp, ownrnum;
    SELECT p.rsnum, p.unitcod, p.khtnum, dbo.fn_num_e2b(p.slnum) AS slnum, dbo.fn_num_e2b(p.pltnum) AS pltnum, p.lutype, p.lucode,
           IF(p.lutype = 'কৃষি', IFNULL(l.luname, ''), '') AS kriuse, IF(p.lutype = 'অকৃষি', IFNULL(l.luname, ''), '') AS nkriuse,
           IFNULL(l.luname, '') AS luname, p.khtshare, dbo.fn_num_e2b(p.khtshare) AS khtshare1,
           p.tpltarea, dbo.fn_num_e2b(FLOOR(p.tpltarea)) AS tpltarea1, dbo.fn_num_e2b(SUBSTRING_INDEX(p.tpltarea, '.', -1)) AS tpltarea2,
           p.kpltarea, dbo.fn_num_e2b(FLOOR(p.kpltarea)) AS kpltarea1, dbo.fn_num_e2b(SUBSTRING_INDEX(p.kpltarea, '.', -1)) AS kpltarea2,
           p.skhtnum, p.spltnum, p.cpltnum, p.kpltrmrk
      FROM dbo_lis.khtplot p LEFT JOIN dbo.landuse l ON l.comcod = p.comcod AND l.lucode = p.lucode
     WHERE p.comcod = p_comcod AND p.rsnum = p_01 AND p.unitcod = p_02 AND p.khtnum = p_03
     ORDER BY p.slnum;
    SELECT k.comcod, k.rsnum, k.unitcod, IFNULL(dv.unitnam, '') AS divides, IFNULL(ds.unitnam, '') AS distdes,
           IFNULL(th.unitnam, '') AS thanades, IFNULL(mz.unitnam, '') AS mouzades,
           dbo.fn_num_e2b(IFNULL(mz.unitrefs, '')) AS jlnum, IFNULL(mz.resanum, '') AS resanum,
           dbo.fn_num_e2b(k.khtnum) AS khtnum, IFNULL(r.rsname, '') AS rsname, dbo.fn_num_e2b(k.shetnum) AS shetnum,
           dbo.fn_num_e2b(k.ekhtnum) AS ekhtnum, dbo.fn_num_e2b(k.pkhtnum) AS pkhtnum,
           dbo.fn_num_e2b(CAST(IFNULL((SELECT SUM(ownrarea) FROM dbo_lis.khtowner o WHERE o.comcod = k.comcod AND o.rsnum = k.rsnum
             AND o.unitcod = k.unitcod AND o.khtnum = k.khtnum), 0) AS DECIMAL(18,3))) AS townrarea,
           dbo.fn_num_e2b(t.tk) AS tkpltarea, dbo.fn_num_e2b(FLOOR(t.tk)) AS tkpltarea1,
           dbo.fn_num_e2b(SUBSTRING_INDEX(t.tk, '.', -1)) AS tkpltarea2,
           k.ltcode, CONCAT(dbo.fn_num_e2b(k.ltcode), ' - ', IFNULL(lt.ltname, '')) AS ltdesc, k.kremark, k.khtstatus
      FROM dbo_lis.khtinf k
      JOIN (SELECT CAST(IFNULL(SUM(kpltarea), 0) AS DECIMAL(18,4)) AS tk FROM dbo_lis.khtplot
             WHERE comcod = p_comcod AND rsnum = p_01 AND unitcod = p_02 AND khtnum = p_03) t
      LEFT JOIN dbo.landtype lt ON lt.comcod = k.comcod AND lt.ltcode = k.ltcode
      LEFT JOIN dbo_lis.rsinf r ON r.comcod = k.comcod AND r.rsnum = k.rsnum
      LEFT JOIN dbo.areainf mz ON mz.comcod = k.comcod AND mz.unitcod = k.unitcod
      LEFT JOIN dbo.areainf th ON th.comcod = k.comcod AND th.unitcod = CONCAT(LEFT(k.unitcod, 6), '000')
      LEFT JOIN dbo.areainf ds ON ds.comcod = k.comcod AND ds.unitcod = CONCAT(LEFT(k.unitcod, 4), '00000')
      LEFT JOIN dbo.areainf dv ON dv.comcod = k.comcod AND dv.unitcod = CONCAT(LEFT(k.unitcod, 2), '0000000')
     WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod = p_02 AND k.khtnum = p_03;

  ELSEIF p_procid = 'KHATSEARCH01' THEN
    -- parm02 area prefix; parm03/04/12/16 exact or '%'; names and address contain the text; NID, birth registration,
    -- phone, SA khatian, SA and CS plot compared in English digits; '' or '%' matches everything
    DROP TEMPORARY TABLE IF EXISTS tmp_ks;
    CREATE TEMPORARY TABLE tmp_ks AS
    SELECT k.* FROM dbo_lis.khtinf k
     WHERE k.comcod = p_comcod AND k.rsnum = p_01 AND k.unitcod LIKE CONCAT(IFNULL(p_02, ''), '%')
       AND k.khtnum LIKE IFNULL(NULLIF(p_03, ''), '%') AND k.khtstatus LIKE IFNULL(NULLIF(p_04, ''), '%')
       AND k.ltcode LIKE IFNULL(NULLIF(p_16, ''), '%')
       AND (IFNULL(p_05, '') IN ('', '%') AND IFNULL(p_06, '') IN ('', '%') AND IFNULL(p_07, '') IN ('', '%')
            AND IFNULL(p_08, '') IN ('', '%') AND IFNULL(p_09, '') IN ('', '%') AND IFNULL(p_10, '') IN ('', '%')
            AND IFNULL(p_11, '') IN ('', '%') AND IFNULL(p_17, '') IN ('', '%')
            OR EXISTS (SELECT 1 FROM dbo_lis.khtowner o
                        WHERE o.comcod = k.comcod AND o.rsnum = k.rsnum AND o.unitcod = k.unitcod AND o.khtnum = k.khtnum
                          AND o.ownname LIKE CONCAT('%', IFNULL(NULLIF(p_05, ''), '%'), '%')
                          AND o.fathernam LIKE CONCAT('%', IFNULL(NULLIF(p_06, ''), '%'), '%')
                          AND o.mothernam LIKE CONCAT('%', IFNULL(NULLIF(p_07, ''), '%'), '%')
                          AND o.spousenam LIKE CONCAT('%', IFNULL(NULLIF(p_08, ''), '%'), '%')
                          AND dbo.fn_num_b2e(o.nidnum) LIKE CONCAT('%', IFNULL(NULLIF(dbo.fn_num_b2e(p_09), ''), '%'), '%')
                          AND dbo.fn_num_b2e(o.bregnum) LIKE CONCAT('%', IFNULL(NULLIF(dbo.fn_num_b2e(p_10), ''), '%'), '%')
                          AND o.address01 LIKE CONCAT('%', IFNULL(NULLIF(p_11, ''), '%'), '%')
                          AND dbo.fn_num_b2e(o.phone01) LIKE CONCAT('%', IFNULL(NULLIF(dbo.fn_num_b2e(p_17), ''), '%'), '%')))
       AND (IFNULL(p_12, '') IN ('', '%') AND IFNULL(p_13, '') IN ('', '%') AND IFNULL(p_14, '') IN ('', '%')
            AND IFNULL(p_15, '') IN ('', '%')
            OR EXISTS (SELECT 1 FROM dbo_lis.khtplot p
                        WHERE p.comcod = k.comcod AND p.rsnum = k.rsnum AND p.unitcod = k.unitcod AND p.khtnum = k.khtnum
                          AND p.pltnum LIKE IFNULL(NULLIF(p_12, ''), '%')
                          AND (IFNULL(p_13, '') IN ('', '%') OR dbo.fn_num_b2e(p.skhtnum) = dbo.fn_num_b2e(p_13))
                          AND (IFNULL(p_14, '') IN ('', '%') OR dbo.fn_num_b2e(p.spltnum) = dbo.fn_num_b2e(p_14))
                          AND (IFNULL(p_15, '') IN ('', '%') OR dbo.fn_num_b2e(p.cpltnum) = dbo.fn_num_b2e(p_15))));
    SELECT ROW_NUMBER() OVER (ORDER BY k.unitcod, CAST(REPLACE(k.khtnum, '/', '.') AS DECIMAL(20,6))) AS slnum1,
           k.comcod, k.rsnum, k.unitcod, IFNULL(ds.unitnam, '') AS distdes, IFNULL(th.unitnam, '') AS thanades,
           CONCAT(dbo.fn_num_e2b(LPAD(IFNULL(mz.unitrefs, ''), 3, '0')), ' - ', IFNULL(mz.unitnam, '')) AS mouzades,
           k.khtnum, dbo.fn_num_e2b(k.khtnum) AS khtnumb, k.ekhtnum, k.pkhtnum, k.shetnum, k.ltcode,
           IFNULL(lt.ptitle, '') AS ptitle, k.kremark, k.khtstatus, CAST(REPLACE(k.khtnum, '/', '.') AS DECIMAL(20,6)) AS khtnum1
      FROM tmp_ks k
      LEFT JOIN dbo.landtype lt ON lt.comcod = k.comcod AND lt.ltcode = k.ltcode
      LEFT JOIN dbo.areainf mz ON mz.comcod = k.comcod AND mz.unitcod = k.unitcod
      LEFT JOIN dbo.areainf th ON th.comcod = k.comcod AND th.unitcod = CONCAT(LEFT(k.unitcod, 6), '000')
      LEFT JOIN dbo.areainf ds ON ds.comcod = k.comcod AND ds.unitcod = CONCAT(LEFT(k.unitcod, 4), '00000')
     ORDER BY slnum1;
    SELECT ROW_NUMBER() OVER (ORDER BY o.unitcod, CAST(REPLACE(o.khtnum, '/', '.') AS DECIMAL(20,6)), o.ownrgrp, o.ownrnum) AS slnum1,
           o.comcod, o.rsnum, o.unitcod, o.khtnum, o.ownrgrp, o.ownrnum, o.ownname, o.nidnum, o.bregnum, o.fathernam,
           o.mothernam, o.spousenam, o.phone01, o.address01, o.ownrarea, CAST(REPLACE(o.khtnum, '/', '.') AS DECIMAL(20,6)) AS khtnum1
      FROM tmp_ks k JOIN dbo_lis.khtowner o ON o.comcod = k.comcod AND o.rsnum = k.rsnum AND o.unitcod = k.unitcod AND o.khtnum = k.khtnum
     ORDER BY slnum1;
    SELECT ROW_NUMBER() OVER (ORDER BY p.unitcod, CAST(REPLACE(p.khtnum, '/', '.') AS DECIMAL(20,6)), p.slnum) AS slnum1,
           p.comcod, p.rsnum, p.unitcod, p.khtnum, CAST(p.slnum AS CHAR) AS slnum, p.pltnum, p.lucode, p.lutype,
           IFNULL(l.luname, '') AS luname, p.tpltarea, p.khtshare, p.kpltarea, p.kpltrmrk, p.skhtnum, p.spltnum, p.cpltnum,
           CAST(REPLACE(p.khtnum, '/', '.') AS DECIMAL(20,6)) AS khtnum1, CAST(REPLACE(p.pltnum, '/', '.') AS DECIMAL(20,6)) AS pltnum1
      FROM tmp_ks k JOIN dbo_lis.khtplot p ON p.comcod = k.comcod AND p.rsnum = k.rsnum AND p.unitcod = k.unitcod AND p.khtnum = k.khtnum
      LEFT JOIN dbo.landuse l ON l.comcod = p.comcod AND l.lucode = p.lucode
     ORDER BY slnum1;
    DROP TEMPORARY TABLE tmp_ks;

  -- ELSEIF p_procid = '...' THEN
  ELSE
    SET v_msg = CONCAT('ProcID ', IFNULL(p_procid, 'NULL'), ' is not held by dbo_lis.SP_LIS_REPORT_KHATIAN_02');
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
  END IF;
END$$
DELIMITER ;
