-- Stands in for the Welvarel CRM database schema (SQL Server or Jet), as SQLite: only the tables
-- and columns the add-in reads and writes. Text compares without case, as on SQL Server; BIT
-- columns read back as Boolean, INT columns as Int32, DATETIME columns as DateTime.

-- What the add-in files: mails, their attachments and parties, notes, activities.
CREATE TABLE documents (
  documentid TEXT COLLATE NOCASE PRIMARY KEY, documenttype INT, subject TEXT COLLATE NOCASE,
  archivedossier INT, archivefolder INT, timesentreceived DATETIME, mailbody TEXT COLLATE NOCASE,
  htmlbody TEXT COLLATE NOCASE, private BIT, hasattachment BIT, objecttype INT, objectid TEXT COLLATE NOCASE,
  objectreference INT, contractid TEXT COLLATE NOCASE, incidentid TEXT COLLATE NOCASE,
  projectid TEXT COLLATE NOCASE, invoiceid TEXT COLLATE NOCASE, opportunityid TEXT COLLATE NOCASE,
  salesorderid TEXT COLLATE NOCASE, assetid TEXT COLLATE NOCASE, campaignid TEXT COLLATE NOCASE,
  emailmessageid TEXT COLLATE NOCASE, ownerid TEXT COLLATE NOCASE, timecreated DATETIME,
  createdby TEXT COLLATE NOCASE, direction INT, status INT, sender TEXT COLLATE NOCASE,
  sendername TEXT COLLATE NOCASE, fullsender TEXT COLLATE NOCASE, contactlist TEXT COLLATE NOCASE,
  fulltolist TEXT COLLATE NOCASE, cclist TEXT COLLATE NOCASE, fullcclist TEXT COLLATE NOCASE,
  bcclist TEXT COLLATE NOCASE, fullbcclist TEXT COLLATE NOCASE);
CREATE TABLE attachments (
  attachmentid TEXT COLLATE NOCASE PRIMARY KEY, documentid TEXT COLLATE NOCASE, filename TEXT COLLATE NOCASE,
  extension TEXT COLLATE NOCASE, name TEXT COLLATE NOCASE, timecreated DATETIME);
CREATE TABLE notes (
  noteid TEXT COLLATE NOCASE PRIMARY KEY, subject TEXT COLLATE NOCASE, filename TEXT COLLATE NOCASE,
  extension TEXT COLLATE NOCASE, attachment TEXT COLLATE NOCASE, filetype INT, objecttype INT,
  objectid TEXT COLLATE NOCASE, timecreated DATETIME);
CREATE TABLE documentparties (
  documentpartyid TEXT COLLATE NOCASE PRIMARY KEY, documentid TEXT COLLATE NOCASE, partytype INT,
  partyid TEXT COLLATE NOCASE, objecttype INT, address TEXT COLLATE NOCASE);
CREATE TABLE activities (
  activityid TEXT COLLATE NOCASE PRIMARY KEY, activitytypeid INT, tasktype INT, status INT,
  autocontacthistoryitem BIT, historyitemid TEXT COLLATE NOCASE, subject TEXT COLLATE NOCASE,
  scheduledend DATETIME, direction INT, objectreference INT, objectid TEXT COLLATE NOCASE, objecttype INT,
  timecreated DATETIME, ownerid TEXT COLLATE NOCASE, accountid TEXT COLLATE NOCASE, contactlist TEXT COLLATE NOCASE);
CREATE TABLE activityparties (
  activitypartyid TEXT COLLATE NOCASE PRIMARY KEY, activityid TEXT COLLATE NOCASE, objecttype INT,
  partyid TEXT COLLATE NOCASE);

-- The record types a mail can relate to.
CREATE TABLE incidents (
  incidentid TEXT COLLATE NOCASE PRIMARY KEY, incidentnumber TEXT COLLATE NOCASE, incidentdate DATETIME,
  incidenttype INT, contactid TEXT COLLATE NOCASE, accountid TEXT COLLATE NOCASE, summary TEXT COLLATE NOCASE,
  description TEXT COLLATE NOCASE, status INT, priority INT, productid TEXT COLLATE NOCASE, archivedossier INT,
  archivefolder INT, timecreated DATETIME, createdby TEXT COLLATE NOCASE, timechanged DATETIME,
  changedby TEXT COLLATE NOCASE);
CREATE TABLE projects (projectid TEXT COLLATE NOCASE PRIMARY KEY, name TEXT COLLATE NOCASE,
  contactid TEXT COLLATE NOCASE, accountid TEXT COLLATE NOCASE, archivedossier INT, archivefolder INT);
CREATE TABLE contracts (contractid TEXT COLLATE NOCASE PRIMARY KEY, name TEXT COLLATE NOCASE,
  contactid TEXT COLLATE NOCASE, accountid TEXT COLLATE NOCASE, archivedossier INT, archivefolder INT);
CREATE TABLE opportunities (opportunityid TEXT COLLATE NOCASE PRIMARY KEY, name TEXT COLLATE NOCASE,
  contactid TEXT COLLATE NOCASE, accountid TEXT COLLATE NOCASE, archivedossier INT, archivefolder INT);
CREATE TABLE salesorders (salesorderid TEXT COLLATE NOCASE PRIMARY KEY, name TEXT COLLATE NOCASE,
  contactid TEXT COLLATE NOCASE, accountid TEXT COLLATE NOCASE, archivedossier INT, archivefolder INT);
CREATE TABLE invoices (invoiceid TEXT COLLATE NOCASE PRIMARY KEY, name TEXT COLLATE NOCASE,
  contactid TEXT COLLATE NOCASE, accountid TEXT COLLATE NOCASE, archivedossier INT, archivefolder INT);
CREATE TABLE assets (assetid TEXT COLLATE NOCASE PRIMARY KEY, name TEXT COLLATE NOCASE,
  contactid TEXT COLLATE NOCASE, accountid TEXT COLLATE NOCASE, archivedossier INT, archivefolder INT);
CREATE TABLE campaigns (campaignid TEXT COLLATE NOCASE PRIMARY KEY, name TEXT COLLATE NOCASE,
  contactid TEXT COLLATE NOCASE, accountid TEXT COLLATE NOCASE, archivedossier INT, archivefolder INT);
CREATE TABLE accounts (accountid TEXT COLLATE NOCASE PRIMARY KEY, name TEXT COLLATE NOCASE);
CREATE TABLE contacts (
  contactid TEXT COLLATE NOCASE PRIMARY KEY, contactname TEXT COLLATE NOCASE, firstname TEXT COLLATE NOCASE,
  initials TEXT COLLATE NOCASE, nameprefix TEXT COLLATE NOCASE, lastname TEXT COLLATE NOCASE,
  companyname TEXT COLLATE NOCASE, accountid TEXT COLLATE NOCASE, emailaddress1 TEXT COLLATE NOCASE,
  emailaddress2 TEXT COLLATE NOCASE, emailaddress3 TEXT COLLATE NOCASE, companymailaccount BIT);

-- Users, setup and the lists the filing form offers.
CREATE TABLE users (userid TEXT COLLATE NOCASE PRIMARY KEY, nickname TEXT COLLATE NOCASE,
  emailaddress TEXT COLLATE NOCASE);
CREATE TABLE setup (setupid TEXT COLLATE NOCASE PRIMARY KEY, mailattachmentfolder TEXT COLLATE NOCASE,
  noteattachmentfolder TEXT COLLATE NOCASE);
CREATE TABLE products (productid TEXT COLLATE NOCASE PRIMARY KEY, name TEXT COLLATE NOCASE, incidentproduct BIT);
CREATE TABLE lstArchiveDossier ([index] INT PRIMARY KEY, item TEXT COLLATE NOCASE);
CREATE TABLE lstArchiveFolder ([index] INT PRIMARY KEY, item TEXT COLLATE NOCASE);
CREATE TABLE lstObjectReference ([index] INT PRIMARY KEY, [value] TEXT COLLATE NOCASE);

-- The CRM's own tables: key counters, lookups, record type names, captions.
CREATE TABLE crmPrimaryId (fieldname TEXT COLLATE NOCASE PRIMARY KEY, counter INT, base INT,
  prefix TEXT COLLATE NOCASE, suffix TEXT COLLATE NOCASE, length INT);
CREATE TABLE crmLookup (lookupid TEXT COLLATE NOCASE PRIMARY KEY, recordsource TEXT COLLATE NOCASE,
  label TEXT COLLATE NOCASE, sortbyname BIT);
CREATE TABLE crmobjecttypes (objecttype INT PRIMARY KEY, entityname TEXT COLLATE NOCASE);
CREATE TABLE crmLocalization (captionid TEXT COLLATE NOCASE PRIMARY KEY, localcaption TEXT COLLATE NOCASE);
CREATE TABLE crmEntityAttributes (entityattributeid TEXT COLLATE NOCASE PRIMARY KEY,
  tablefieldname TEXT COLLATE NOCASE, label TEXT COLLATE NOCASE);
