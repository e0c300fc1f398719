-- LandSurvey: the two databases (reloaded from scratch on every scripts/db.sh start)
DROP DATABASE IF EXISTS dbo_lis;
DROP DATABASE IF EXISTS dbo;
CREATE DATABASE dbo CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE dbo_lis CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
