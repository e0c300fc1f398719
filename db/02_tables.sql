-- LandSurvey: every table (contract/procedures.md section 4). Code books in dbo, survey/map/khatian data in dbo_lis.
-- Every table carries comcod. Audit columns: usrid (rescode), usrses (session id), termid, rowid, rowtime.

-- ---------------------------------------------------------------- dbo: company, code books, users, log
CREATE TABLE dbo.compinf (
  comcod    VARCHAR(4)   NOT NULL PRIMARY KEY,
  comsnam   VARCHAR(50)  NOT NULL DEFAULT '',
  comnam    VARCHAR(200) NOT NULL DEFAULT '',
  comadd1   VARCHAR(200) NOT NULL DEFAULT '',
  comadd2   VARCHAR(200) NOT NULL DEFAULT '',
  comadd3   VARCHAR(200) NOT NULL DEFAULT '',
  comadd4   VARCHAR(200) NOT NULL DEFAULT '',
  sisterof  VARCHAR(4)   NOT NULL DEFAULT '',
  activcom  INT          NOT NULL DEFAULT 1,
  comsl     INT          NOT NULL DEFAULT 1,
  comlogo   LONGBLOB     NULL,
  comlabel  LONGBLOB     NULL,
  comcpcod  VARCHAR(20)  NOT NULL DEFAULT ''
);

CREATE TABLE dbo.compbrn (
  comcod    VARCHAR(4)   NOT NULL,
  brncod    VARCHAR(4)   NOT NULL,
  brnsnam   VARCHAR(50)  NOT NULL DEFAULT '',
  brnnam    VARCHAR(200) NOT NULL DEFAULT '',
  brnadd    VARCHAR(200) NOT NULL DEFAULT '',
  brntel    VARCHAR(50)  NOT NULL DEFAULT '',
  brnactive INT          NOT NULL DEFAULT 1,
  brntype   VARCHAR(20)  NOT NULL DEFAULT '',
  brnsl     INT          NOT NULL DEFAULT 1,
  brnlogo   LONGBLOB     NULL,
  brnlabel  LONGBLOB     NULL,
  PRIMARY KEY (comcod, brncod)
);

-- sectcod: 12 characters, the first 4 are the branch code
CREATE TABLE dbo.compsect (
  comcod    VARCHAR(4)   NOT NULL,
  sectcod   VARCHAR(12)  NOT NULL,
  sectname  VARCHAR(200) NOT NULL DEFAULT '',
  sectdesc  VARCHAR(200) NOT NULL DEFAULT '',
  rowid     BIGINT       NOT NULL AUTO_INCREMENT UNIQUE,
  rowtime   DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (comcod, sectcod)
);

CREATE TABLE dbo.docsurlinf (
  comcod             VARCHAR(4)   NOT NULL PRIMARY KEY,
  realhttp           VARCHAR(200) NOT NULL DEFAULT '',
  localhttp          VARCHAR(200) NOT NULL DEFAULT '',
  realftp            VARCHAR(200) NOT NULL DEFAULT '',
  localftp           VARCHAR(200) NOT NULL DEFAULT '',
  realip             VARCHAR(100) NOT NULL DEFAULT '',
  localip            VARCHAR(100) NOT NULL DEFAULT '',
  servernam          VARCHAR(100) NOT NULL DEFAULT '',
  usernam            VARCHAR(100) NOT NULL DEFAULT '',
  passwrd            VARCHAR(100) NOT NULL DEFAULT '',
  ftpdir             VARCHAR(200) NOT NULL DEFAULT '',
  virtualdir         VARCHAR(200) NOT NULL DEFAULT '',
  realip_ftp         VARCHAR(200) NOT NULL DEFAULT '',
  localip_ftp        VARCHAR(200) NOT NULL DEFAULT '',
  realip_virtualdir  VARCHAR(200) NOT NULL DEFAULT '',
  localip_virtualdir VARCHAR(200) NOT NULL DEFAULT ''
);

-- rescode: 12 digits, levels 2-2-3-2-3
CREATE TABLE dbo.resinf (
  comcod    VARCHAR(4)   NOT NULL,
  rescode   CHAR(12)     NOT NULL,
  resdesc   VARCHAR(200) NOT NULL DEFAULT '',
  restype   VARCHAR(50)  NOT NULL DEFAULT '',
  restdes   VARCHAR(200) NOT NULL DEFAULT '',
  resunit   VARCHAR(50)  NOT NULL DEFAULT '',
  rowid     BIGINT       NOT NULL AUTO_INCREMENT UNIQUE,
  rowtime   DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (comcod, rescode)
);

-- perdesc: the permissions blob, stored byte for byte (contract section 6)
CREATE TABLE dbo.appuser (
  comcod    VARCHAR(4)   NOT NULL,
  rescode   CHAR(12)     NOT NULL,
  signinnam VARCHAR(50)  NOT NULL,
  userpass  VARCHAR(200) NOT NULL DEFAULT '',
  userrmrk  VARCHAR(200) NOT NULL DEFAULT '',
  perdesc   LONGBLOB     NULL,
  rowtime   DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (comcod, rescode),
  UNIQUE KEY (comcod, signinnam)
);

CREATE TABLE dbo.usersession (
  sessionid  BIGINT       NOT NULL AUTO_INCREMENT PRIMARY KEY,
  comcod     VARCHAR(4)   NOT NULL,
  rescode    CHAR(12)     NOT NULL,
  terminalid VARCHAR(100) NOT NULL DEFAULT '',
  signintime DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP
) AUTO_INCREMENT = 100001;

CREATE TABLE dbo.userlog (
  logsl     BIGINT       NOT NULL AUTO_INCREMENT PRIMARY KEY,
  comcod    VARCHAR(4)   NOT NULL,
  logtime   DATETIME(3)  NOT NULL DEFAULT CURRENT_TIMESTAMP(3),
  logbyid   VARCHAR(12)  NOT NULL DEFAULT '',
  logses    VARCHAR(20)  NOT NULL DEFAULT '',
  logtrm    VARCHAR(100) NOT NULL DEFAULT '',
  trnnum    VARCHAR(18)  NOT NULL DEFAULT '',
  logref    TEXT         NOT NULL,
  logdata   LONGTEXT     NULL,
  KEY (comcod, logtime)
);

-- unitcod: 9 characters DDddttmmm (division DD0000000, district DDdd00000, thana DDddtt000, mouza)
CREATE TABLE dbo.areainf (
  comcod    VARCHAR(4)   NOT NULL,
  unitcod   CHAR(9)      NOT NULL,
  unitnam   VARCHAR(200) NOT NULL DEFAULT '',
  unitrefs  VARCHAR(100) NOT NULL DEFAULT '',
  resanum   VARCHAR(50)  NOT NULL DEFAULT '',
  geocode   VARCHAR(50)  NOT NULL DEFAULT '',
  areatype  VARCHAR(20)  NOT NULL DEFAULT '',
  rowid     BIGINT       NOT NULL AUTO_INCREMENT UNIQUE,
  rowtime   DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (comcod, unitcod)
);

CREATE TABLE dbo.landtype (
  comcod    VARCHAR(4)   NOT NULL,
  ltcode    CHAR(2)      NOT NULL,
  ltname    VARCHAR(200) NOT NULL DEFAULT '',
  ptitle    VARCHAR(200) NOT NULL DEFAULT '',
  PRIMARY KEY (comcod, ltcode)
);

-- lucode: 5 digits; XX000 rows are the main classes
CREATE TABLE dbo.landuse (
  comcod    VARCHAR(4)   NOT NULL,
  lucode    CHAR(5)      NOT NULL,
  luname    VARCHAR(200) NOT NULL DEFAULT '',
  lutype    VARCHAR(20)  NOT NULL DEFAULT '',
  rowtime   DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (comcod, lucode)
);

-- ---------------------------------------------------------------- dbo_lis: surveys, maps, khatians
CREATE TABLE dbo_lis.rsinf (
  comcod    VARCHAR(4)   NOT NULL,
  rsnum     VARCHAR(20)  NOT NULL,
  rsname    VARCHAR(200) NOT NULL DEFAULT '',
  rsdesc    VARCHAR(500) NOT NULL DEFAULT '',
  rsstatus  VARCHAR(100) NOT NULL DEFAULT '',
  usrid     VARCHAR(12)  NOT NULL DEFAULT '',
  usrses    VARCHAR(20)  NOT NULL DEFAULT '',
  termid    VARCHAR(100) NOT NULL DEFAULT '',
  rowid     BIGINT       NOT NULL AUTO_INCREMENT UNIQUE,
  rowtime   DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (comcod, rsnum)
);

CREATE TABLE dbo_lis.rsmouza (
  comcod    VARCHAR(4)   NOT NULL,
  rsnum     VARCHAR(20)  NOT NULL,
  unitcod   CHAR(9)      NOT NULL,
  startdat  DATE         NULL,
  finishdat DATE         NULL,
  ursstatus VARCHAR(100) NOT NULL DEFAULT '',
  remarks   VARCHAR(500) NOT NULL DEFAULT '',
  usrid     VARCHAR(12)  NOT NULL DEFAULT '',
  usrses    VARCHAR(20)  NOT NULL DEFAULT '',
  termid    VARCHAR(100) NOT NULL DEFAULT '',
  rowid     BIGINT       NOT NULL AUTO_INCREMENT UNIQUE,
  rowtime   DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (comcod, rsnum, unitcod)
);

CREATE TABLE dbo_lis.mapsheet (
  comcod    VARCHAR(4)   NOT NULL,
  rsnum     VARCHAR(20)  NOT NULL,
  unitcod   CHAR(9)      NOT NULL,
  shetnum   VARCHAR(20)  NOT NULL,
  mapref    TEXT         NOT NULL,
  mapurl    TEXT         NOT NULL,
  usrid     VARCHAR(12)  NOT NULL DEFAULT '',
  usrses    VARCHAR(20)  NOT NULL DEFAULT '',
  termid    VARCHAR(100) NOT NULL DEFAULT '',
  rowid     BIGINT       NOT NULL AUTO_INCREMENT UNIQUE,
  rowtime   DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (comcod, rsnum, unitcod, shetnum)
);

-- map points as read from the text file (strings)
CREATE TABLE dbo_lis.mappoint (
  comcod    VARCHAR(4)   NOT NULL,
  rsnum     VARCHAR(20)  NOT NULL,
  unitcod   CHAR(9)      NOT NULL,
  shetnum   VARCHAR(20)  NOT NULL,
  slnum     INT          NOT NULL,
  idnum     VARCHAR(50)  NOT NULL DEFAULT '',
  xindex    VARCHAR(50)  NOT NULL DEFAULT '',
  yindex    VARCHAR(50)  NOT NULL DEFAULT '',
  zindex    VARCHAR(50)  NOT NULL DEFAULT '',
  ecode     VARCHAR(50)  NOT NULL DEFAULT '',
  PRIMARY KEY (comcod, rsnum, unitcod, shetnum, slnum)
);

CREATE TABLE dbo_lis.mapfile (
  comcod      VARCHAR(4)   NOT NULL,
  rsnum       VARCHAR(20)  NOT NULL,
  unitcod     CHAR(9)      NOT NULL,
  shetnum     VARCHAR(20)  NOT NULL,
  mapfilenum  VARCHAR(10)  NOT NULL,
  mapfilename VARCHAR(300) NOT NULL DEFAULT '',
  mapfiletype VARCHAR(10)  NOT NULL DEFAULT '',
  maptypecode VARCHAR(10)  NOT NULL DEFAULT '',
  mapfiledesc VARCHAR(500) NOT NULL DEFAULT '',
  mapfiletime VARCHAR(30)  NOT NULL DEFAULT '',
  PRIMARY KEY (comcod, rsnum, unitcod, shetnum, mapfilenum)
);

-- plot list of a map sheet (pltnum: integer text)
CREATE TABLE dbo_lis.sheetplot (
  comcod    VARCHAR(4)    NOT NULL,
  rsnum     VARCHAR(20)   NOT NULL,
  unitcod   CHAR(9)       NOT NULL,
  shetnum   VARCHAR(20)   NOT NULL,
  pltnum    VARCHAR(20)   NOT NULL,
  tpltarea  DECIMAL(18,4) NOT NULL DEFAULT 0,
  lucode    CHAR(5)       NOT NULL DEFAULT '00000',
  usrid     VARCHAR(12)   NOT NULL DEFAULT '',
  usrses    VARCHAR(20)   NOT NULL DEFAULT '',
  termid    VARCHAR(100)  NOT NULL DEFAULT '',
  rowid     BIGINT        NOT NULL AUTO_INCREMENT UNIQUE,
  rowtime   DATETIME      NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (comcod, rsnum, unitcod, shetnum, pltnum)
);

-- khatian header; khtver = current stage index (0 .. 5)
CREATE TABLE dbo_lis.khtinf (
  comcod    VARCHAR(4)   NOT NULL,
  rsnum     VARCHAR(20)  NOT NULL,
  unitcod   CHAR(9)      NOT NULL,
  khtnum    VARCHAR(20)  NOT NULL,
  ekhtnum   VARCHAR(20)  NOT NULL DEFAULT '',
  pkhtnum   VARCHAR(20)  NOT NULL DEFAULT '',
  shetnum   VARCHAR(20)  NOT NULL DEFAULT '',
  ltcode    CHAR(2)      NOT NULL DEFAULT '',
  kremark   TEXT         NOT NULL,
  khtstatus VARCHAR(100) NOT NULL DEFAULT '',
  khtver    INT          NOT NULL DEFAULT 0,
  usrid     VARCHAR(12)  NOT NULL DEFAULT '',
  usrses    VARCHAR(20)  NOT NULL DEFAULT '',
  termid    VARCHAR(100) NOT NULL DEFAULT '',
  rowid     BIGINT       NOT NULL AUTO_INCREMENT UNIQUE,
  rowtime   DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (comcod, rsnum, unitcod, khtnum)
);

CREATE TABLE dbo_lis.khtowner (
  comcod    VARCHAR(4)    NOT NULL,
  rsnum     VARCHAR(20)   NOT NULL,
  unitcod   CHAR(9)       NOT NULL,
  khtnum    VARCHAR(20)   NOT NULL,
  ownrgrp   INT           NOT NULL,
  ownrnum   INT           NOT NULL,
  ownname   VARCHAR(300)  NOT NULL DEFAULT '',
  gender    VARCHAR(50)   NOT NULL DEFAULT '',
  nidnum    VARCHAR(50)   NOT NULL DEFAULT '',
  bregnum   VARCHAR(50)   NOT NULL DEFAULT '',
  fathernam VARCHAR(300)  NOT NULL DEFAULT '',
  mothernam VARCHAR(300)  NOT NULL DEFAULT '',
  spousenam VARCHAR(300)  NOT NULL DEFAULT '',
  phone01   VARCHAR(50)   NOT NULL DEFAULT '',
  address01 VARCHAR(500)  NOT NULL DEFAULT '',
  ownrarea  DECIMAL(18,3) NOT NULL DEFAULT 0,
  PRIMARY KEY (comcod, rsnum, unitcod, khtnum, ownrgrp, ownrnum)
);

CREATE TABLE dbo_lis.khtplot (
  comcod    VARCHAR(4)    NOT NULL,
  rsnum     VARCHAR(20)   NOT NULL,
  unitcod   CHAR(9)       NOT NULL,
  khtnum    VARCHAR(20)   NOT NULL,
  slnum     INT           NOT NULL,
  pltnum    VARCHAR(20)   NOT NULL DEFAULT '',
  lutype    VARCHAR(20)   NOT NULL DEFAULT '',
  lucode    CHAR(5)       NOT NULL DEFAULT '00000',
  tpltarea  DECIMAL(18,4) NOT NULL DEFAULT 0,
  khtshare  DECIMAL(18,3) NOT NULL DEFAULT 0,
  kpltarea  DECIMAL(18,4) NOT NULL DEFAULT 0,
  kpltrmrk  VARCHAR(500)  NOT NULL DEFAULT '',
  skhtnum   VARCHAR(50)   NOT NULL DEFAULT '',
  spltnum   VARCHAR(50)   NOT NULL DEFAULT '',
  cpltnum   VARCHAR(50)   NOT NULL DEFAULT '',
  PRIMARY KEY (comcod, rsnum, unitcod, khtnum, slnum)
);

-- khatian backups: one header row per snapshot (bkpsl), its owners and plots keyed by bkpsl
CREATE TABLE dbo_lis.khtbkp (
  bkpsl     BIGINT       NOT NULL AUTO_INCREMENT PRIMARY KEY,
  comcod    VARCHAR(4)   NOT NULL,
  rsnum     VARCHAR(20)  NOT NULL,
  unitcod   CHAR(9)      NOT NULL,
  khtnum    VARCHAR(20)  NOT NULL,
  khtver    INT          NOT NULL DEFAULT 0,
  ekhtnum   VARCHAR(20)  NOT NULL DEFAULT '',
  pkhtnum   VARCHAR(20)  NOT NULL DEFAULT '',
  shetnum   VARCHAR(20)  NOT NULL DEFAULT '',
  ltcode    CHAR(2)      NOT NULL DEFAULT '',
  kremark   TEXT         NOT NULL,
  khtstatus VARCHAR(100) NOT NULL DEFAULT '',
  bkpref    TEXT         NOT NULL,
  usrid     VARCHAR(12)  NOT NULL DEFAULT '',
  usrses    VARCHAR(20)  NOT NULL DEFAULT '',
  termid    VARCHAR(100) NOT NULL DEFAULT '',
  rowid     BIGINT       NOT NULL DEFAULT 0,
  rowtime   DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (comcod, rsnum, unitcod, khtnum, khtver)
);

CREATE TABLE dbo_lis.khtbkpowner (
  bkpsl     BIGINT        NOT NULL,
  ownrgrp   INT           NOT NULL,
  ownrnum   INT           NOT NULL,
  ownname   VARCHAR(300)  NOT NULL DEFAULT '',
  gender    VARCHAR(50)   NOT NULL DEFAULT '',
  nidnum    VARCHAR(50)   NOT NULL DEFAULT '',
  bregnum   VARCHAR(50)   NOT NULL DEFAULT '',
  fathernam VARCHAR(300)  NOT NULL DEFAULT '',
  mothernam VARCHAR(300)  NOT NULL DEFAULT '',
  spousenam VARCHAR(300)  NOT NULL DEFAULT '',
  phone01   VARCHAR(50)   NOT NULL DEFAULT '',
  address01 VARCHAR(500)  NOT NULL DEFAULT '',
  ownrarea  DECIMAL(18,3) NOT NULL DEFAULT 0,
  PRIMARY KEY (bkpsl, ownrgrp, ownrnum)
);

CREATE TABLE dbo_lis.khtbkpplot (
  bkpsl     BIGINT        NOT NULL,
  slnum     INT           NOT NULL,
  pltnum    VARCHAR(20)   NOT NULL DEFAULT '',
  lutype    VARCHAR(20)   NOT NULL DEFAULT '',
  lucode    CHAR(5)       NOT NULL DEFAULT '00000',
  tpltarea  DECIMAL(18,4) NOT NULL DEFAULT 0,
  khtshare  DECIMAL(18,3) NOT NULL DEFAULT 0,
  kpltarea  DECIMAL(18,4) NOT NULL DEFAULT 0,
  kpltrmrk  VARCHAR(500)  NOT NULL DEFAULT '',
  skhtnum   VARCHAR(50)   NOT NULL DEFAULT '',
  spltnum   VARCHAR(50)   NOT NULL DEFAULT '',
  cpltnum   VARCHAR(50)   NOT NULL DEFAULT '',
  PRIMARY KEY (bkpsl, slnum)
);

-- stage sign-offs: who submitted a khatian out of which stage, and when (KHATIANPRINT01 T2..T6)
CREATE TABLE dbo_lis.khtstage (
  stagesl   BIGINT       NOT NULL AUTO_INCREMENT PRIMARY KEY,
  comcod    VARCHAR(4)   NOT NULL,
  rsnum     VARCHAR(20)  NOT NULL,
  unitcod   CHAR(9)      NOT NULL,
  khtnum    VARCHAR(20)  NOT NULL,
  khtstage  INT          NOT NULL,
  khtstatus VARCHAR(100) NOT NULL DEFAULT '',
  usrid     VARCHAR(12)  NOT NULL DEFAULT '',
  usrses    VARCHAR(20)  NOT NULL DEFAULT '',
  termid    VARCHAR(100) NOT NULL DEFAULT '',
  rowtime   DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (comcod, rsnum, unitcod, khtnum, khtstage)
);

-- khatian numbers assigned to users, per category / stage text (khtcat)
CREATE TABLE dbo_lis.usrkhtasign (
  comcod    VARCHAR(4)   NOT NULL,
  rsnum     VARCHAR(20)  NOT NULL,
  unitcod   CHAR(9)      NOT NULL,
  khtcat    VARCHAR(100) NOT NULL,
  khtnum    VARCHAR(20)  NOT NULL,
  userid    CHAR(12)     NOT NULL,
  usrid     VARCHAR(12)  NOT NULL DEFAULT '',
  usrses    VARCHAR(20)  NOT NULL DEFAULT '',
  termid    VARCHAR(100) NOT NULL DEFAULT '',
  rowtime   DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (comcod, rsnum, unitcod, khtcat, khtnum)
);

CREATE TABLE dbo_lis.usrkhtlock (
  comcod    VARCHAR(4)   NOT NULL,
  rsnum     VARCHAR(20)  NOT NULL,
  unitcod   CHAR(9)      NOT NULL,
  khtcat    VARCHAR(100) NOT NULL,
  userid    CHAR(12)     NOT NULL,
  entrylock INT          NOT NULL DEFAULT 0,
  PRIMARY KEY (comcod, rsnum, unitcod, khtcat, userid)
);
