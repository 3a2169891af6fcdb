-- Sample data for trying the module: users and documents belong to the host's other modules (a stand-in for them).
INSERT INTO USER_MSTR (LOGIN_NAME, USER_NAME, EMAIL_ID, IS_ADMIN) VALUES
	('admin', 'Administrator', 'admin@example.com', 1), ('alice', 'Alice Martin', 'alice@example.com', 0),
	('bob', 'Bob Stone', 'bob@example.com', 0), ('carol', 'Carol Reed', 'carol@example.com', 0);

INSERT INTO DP_LEVEL_DOC (GENO_KEY, SPECTER_DISPOSITION, DISTRIBUTION_OPTION) VALUES (1, 0, 0), (2, 1, 1);

INSERT INTO DOC_INFO (IDOC_ID, DOC_NO, DOC_DESCRIPTION, INT_REV_NO, FILE_TYPE, FILE_ID, DOC_TYPE, GENO_KEY) VALUES
	(1, 'DOC-001', 'Pump specification', 0, '.TXT', 101, 'INTERNAL', 1),
	(2, 'DOC-002', 'Valve drawing', 1, '.TXT', 102, 'INTERNAL', 2),
	(3, 'DOC-002-S', 'Valve drawing (specter file)', 0, '.TXT', 103, 'ASSOCIATED', 1),
	(4, 'DOC-004', 'Confidential report', 0, '.TXT', 104, 'INTERNAL', 1);

INSERT INTO DOC_INFO_REV (IDOC_ID, INT_REV_NO, FILE_ID) VALUES (2, 0, 102);

INSERT INTO DOC_INFO_ASSO (LINK_OBJECT_ID, LINK_OBJECT_INT_REV_NO, LINK_OBJECT_TYPE, ASSOCIATION_TYPE, DOC_ID_ASSO, DESCRIPTION)
	VALUES (2, 1, 0, 0, 3, 'Valve drawing (specter file)');

INSERT INTO OBJECT_RIGHTS (OBJECT_TYPE, OBJECT_ID, LOGIN_NAME, ACCESS_RIGHT) VALUES
	('DOCUMENT', 1, 'alice', 'PRINT'), ('DOCUMENT', 1, 'alice', 'SHARE_MONO'),
	('DOCUMENT', 2, 'alice', 'PRINT'), ('DOCUMENT', 2, 'alice', 'SHARE_MONO'),
	('DOCUMENT', 4, 'alice', 'PRINT'), ('DOCUMENT', 1, 'bob', 'PRINT'), ('DOCUMENT', 1, 'bob', 'SHARE_MONO');

INSERT INTO MAIL_BOX (MAIL_ID, MAIL_FROM, SUBJECT, MESSAGE, PRIORITY, MAIL_DATE, OBJECT_TYPE, OBJECT_ID, MAIL_ORIGIN) VALUES
	(1, 'admin', 'Pump specification', 'Hello Alice,
please review the attached specification.
Regards', 0, '2026-01-05 09:30:00', 'MAIL', 0, 1);
INSERT INTO MAIL_RECIPIENTS (MAIL_ID, MAIL_TO, MAIL_MODE, MAIL_STATUS, FOLDER_ID, EXT_MAIL_PENDING) VALUES
	(1, 'alice', 0, 0, 1, 0), (1, 'bob', 1, 0, 1, 0);
INSERT INTO MAIL_ATTACHMENTS (MAIL_ID, IDOC_ID, REV_NO) VALUES (1, 1, 0);
