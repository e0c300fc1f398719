-- Helper functions shared by the procedures
DELIMITER $$

-- English digits to Bangla digits (as AppCustomFunctions.UnicodeNumEng2Ban)
CREATE FUNCTION dbo.fn_num_e2b(s TEXT) RETURNS TEXT CHARSET utf8mb4 DETERMINISTIC
BEGIN
  DECLARE i INT DEFAULT 0;
  WHILE i < 10 DO
    SET s = REPLACE(s, CHAR(48 + i), ELT(i + 1, '০', '১', '২', '৩', '৪', '৫', '৬', '৭', '৮', '৯'));
    SET i = i + 1;
  END WHILE;
  RETURN s;
END$$

-- Bangla digits to English digits (as AppCustomFunctions.UnicodeNumBan2Eng)
CREATE FUNCTION dbo.fn_num_b2e(s TEXT) RETURNS TEXT CHARSET utf8mb4 DETERMINISTIC
BEGIN
  DECLARE i INT DEFAULT 0;
  WHILE i < 10 DO
    SET s = REPLACE(s, ELT(i + 1, '০', '১', '২', '৩', '৪', '৫', '৬', '৭', '৮', '৯'), CHAR(48 + i));
    SET i = i + 1;
  END WHILE;
  RETURN s;
END$$

-- A client filter (SQL Server LIKE pattern such as '9[56]%', or a bare prefix) as an anchored prefix regex
CREATE FUNCTION dbo.fn_like2regex(p TEXT) RETURNS TEXT CHARSET utf8mb4 DETERMINISTIC
BEGIN
  RETURN CONCAT('^', REPLACE(REPLACE(IFNULL(p, ''), '%', '.*'), '_', '.'));
END$$

DELIMITER ;
