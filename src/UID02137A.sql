-- The page's table REMKTBM and its rows in the framework's tables (after stubs/ZZFRAMEWORK.sql).
CREATE TABLE REMKTBM (REMK_CODE TEXT PRIMARY KEY, REMK_NAME01 TEXT, REMK_CONTENT TEXT,
	ZADD_DATE DATETIME, ZADD_USER TEXT, ZCHG_DATE DATETIME, ZCHG_USER TEXT,
	ZSECURITY_CODE1 TEXT, ZSECURITY_CODE2 TEXT, ZSECURITY_CODE3 TEXT, ZSECURITY_CODE4 TEXT,
	ZSECURITY_CODE5 TEXT, ZSECURITY_CODE6 TEXT, ZSECURITY_RIGHT INTEGER);
INSERT INTO ZZSQL VALUES ('QID02137A', 'SELECT REMKTBM.REMK_CODE, REMKTBM.REMK_NAME01, REMKTBM.REMK_CONTENT FROM REMKTBM');
INSERT INTO ZZCAPTION VALUES
	('UID02137A', 'lbl_REMK_CODE', 'Remark code'),
	('UID02137A', 'lbl_REMK_NAME01', 'Remark name'),
	('UID02137A', 'lbl_REMK_CONTENT', 'Remark content'),
	('UID02137A', 'lbl_ZZLOOKUP_ANY_COLUMN', 'Any column'),
	('UID02137A', 'lbl_USECURITY_CODE1', 'Security code 1'),
	('UID02137A', 'lbl_USECURITY_CODE2', 'Security code 2'),
	('UID02137A', 'lbl_USECURITY_CODE3', 'Security code 3'),
	('UID02137A', 'lbl_USECURITY_CODE4', 'Security code 4'),
	('UID02137A', 'lbl_USECURITY_CODE5', 'Security code 5'),
	('UID02137A', 'lbl_USECURITY_CODE6', 'Security code 6'),
	('UID02137A', 'lbl_USECURITY_RIGHT', 'Security right'),
	('UID02137A', 'lbl_USTAGE_CODE', 'Stage'),
	('UID02137A', 'lbl_UZADD_DATE', 'Added on'),
	('UID02137A', 'lbl_UZADD_USER', 'Added by'),
	('UID02137A', 'lbl_UZCHG_DATE', 'Changed on'),
	('UID02137A', 'lbl_UZCHG_USER', 'Changed by'),
	('UID02137A', 'lbl_UXDIR_CODE', 'Directory'),
	('UID02137A', 'lbl_XUID_CODE', 'Page'),
	('UID02137A', 'UID02137A', 'Remarks:'),
	('UID02137A', 'REMK_CODE', 'Remark code'),
	('UID02137A', 'REMK_NAME01', 'Remark name'),
	('UID02137A', 'DataMiss', 'is missing.'),
	('UID02137A', 'DataExist', 'is already stored:'),
	('UID02137A', 'DataNotFd', 'is not found.'),
	('UID02137A', 'DataEOF', 'this is the last record.'),
	('UID02137A', 'DataBOF', 'this is the first record.'),
	('UID02137A', 'DataBlank', 'there are no records.'),
	('UID02137A', 'NotAccessRight', 'you may not open this page.'),
	('UID02137A', 'NotAddnewRight', 'you may not add records.'),
	('UID02137A', 'NotUpdateRight', 'you may not change records.'),
	('UID02137A', 'NotDeleteRight', 'you may not delete records.'),
	('UID02137A', 'SystemError', 'the request failed and was not completed.');
-- A signed-in block whose user holds the page's rights, for the start command to open.
INSERT INTO ZZLIVEBLK VALUES ('DEMO', 'ADMIN', 'EN');
INSERT INTO ZZDOCSRIGHT VALUES ('UID02137A', 'ADMIN', 'ACCESS'), ('UID02137A', 'ADMIN', 'ADDNEW'),
	('UID02137A', 'ADMIN', 'UPDATE'), ('UID02137A', 'ADMIN', 'DELETE'), ('UID02137A', 'ADMIN', 'SECURITY_CODE');
