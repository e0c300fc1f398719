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
  IF FALSE THEN
    DO 0;
  -- ELSEIF p_procid = '...' THEN
  ELSE
    SET v_msg = CONCAT('ProcID ', IFNULL(p_procid, 'NULL'), ' is not held by dbo_lis.SP_LIS_ENTRY_KHATIAN_01');
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = v_msg;
  END IF;
END$$
DELIMITER ;
