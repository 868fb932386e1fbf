-- Stands in for a Welvarel CRM customer database: the sample CRM the tests and the start script
-- use. The mailbox owner Anna Bakker is user USR01. SampleCrm adds the setup row '00' with its
-- attachment folders, which depend on where the CRM is made.

INSERT INTO users VALUES ('USR01', 'Anna', 'anna.bakker@welvarel.example');
INSERT INTO users VALUES ('USR02', 'Joost', 'joost.mulder@welvarel.example');

INSERT INTO accounts VALUES ('A0001', 'Klant BV');
INSERT INTO accounts VALUES ('A0002', 'Bouwbedrijf Noord');
INSERT INTO accounts VALUES ('A0003', 'Welvarel');

-- contactid, contactname, firstname, initials, nameprefix, lastname, companyname, accountid,
-- emailaddress1, 2, 3, companymailaccount. C0002 and C0003 share info@bouw.example.
INSERT INTO contacts VALUES ('C0001', 'Pieter Jansen', 'Pieter', 'P.', NULL, 'Jansen', NULL, 'A0001', 'pieter.jansen@klant.example', NULL, NULL, 0);
INSERT INTO contacts VALUES ('C0002', 'Karin Smit', 'Karin', 'K.', NULL, 'Smit', NULL, 'A0002', 'info@bouw.example', NULL, NULL, 0);
INSERT INTO contacts VALUES ('C0003', 'Mark de Boer', 'Mark', 'M.', 'de', 'Boer', NULL, 'A0002', 'mark@bouw.example', 'info@bouw.example', NULL, 1);
INSERT INTO contacts VALUES ('C0004', 'L. Visser', NULL, 'L.', NULL, 'Visser', NULL, 'A0001', 'lisa@visser.example', '', '', 0);
INSERT INTO contacts VALUES ('C0005', 'Receptie', NULL, NULL, NULL, NULL, 'Stadsbeheer Zuid', NULL, 'receptie@zuid.example', NULL, NULL, 0);
INSERT INTO contacts VALUES ('C0010', 'Anna Bakker', 'Anna', 'A.', NULL, 'Bakker', NULL, 'A0003', 'anna.bakker@welvarel.example', NULL, NULL, 0);

INSERT INTO incidents (incidentid, incidentnumber, incidentdate, incidenttype, contactid, accountid, summary, description, status, priority, productid, archivedossier, archivefolder)
  VALUES ('I0001', 'INC00012', '2024-03-04 09:15:00', 0, 'C0001', 'A0001', 'Printer doet het niet', 'De printer op de eerste verdieping print niet meer.', 0, 1, 'PR001', 1, 2);
INSERT INTO incidents (incidentid, incidentnumber, incidentdate, incidenttype, contactid, accountid, summary, description, status, priority, productid, archivedossier, archivefolder)
  VALUES ('I0002', 'INC00013', '2024-03-05 14:30:00', 0, 'C0002', 'A0002', 'Levering bouwmaterialen', 'Vraag over de levering van de bestelde materialen.', 0, 0, 'PR003', 2, 1);
INSERT INTO projects VALUES ('P0001', 'Kantoorautomatisering', 'C0001', 'A0001', 1, 1);
INSERT INTO projects VALUES ('P0002', 'Nieuwbouw hal', 'C0003', 'A0002', 2, 3);
INSERT INTO contracts VALUES ('K0001', 'Onderhoud printers', 'C0001', 'A0001', 3, 1);
INSERT INTO contracts VALUES ('K0002', 'Onderhoud bouwkranen', 'C0003', 'A0002', 3, 1);
INSERT INTO opportunities VALUES ('O0001', 'Uitbreiding netwerk', 'C0004', 'A0001', 1, 3);
INSERT INTO opportunities VALUES ('O0002', 'Tweede bouwlocatie', 'C0002', 'A0002', 2, 3);
INSERT INTO salesorders VALUES ('S0001', 'Order printerpapier', 'C0001', 'A0001', 1, 1);
INSERT INTO salesorders VALUES ('S0002', 'Order steigers', 'C0003', 'A0002', 2, 1);
INSERT INTO invoices VALUES ('F0001', 'Factuur printerpapier', 'C0001', 'A0001', 1, 1);
INSERT INTO invoices VALUES ('F0002', 'Factuur steigers', 'C0003', 'A0002', 2, 1);
INSERT INTO assets VALUES ('B0001', 'Printer eerste verdieping', 'C0001', 'A0001', 1, 3);
INSERT INTO assets VALUES ('B0002', 'Bouwkraan', 'C0003', 'A0002', 2, 3);
INSERT INTO campaigns VALUES ('M0001', 'Voorjaarsactie', 'C0004', 'A0001', 1, 2);
INSERT INTO campaigns VALUES ('M0002', 'Bouwbeurs', 'C0003', 'A0002', 2, 2);

INSERT INTO products VALUES ('PR001', 'Printer', 1);
INSERT INTO products VALUES ('PR002', 'Netwerk', 1);
INSERT INTO products VALUES ('PR003', 'Bouwmaterialen', 0);

INSERT INTO lstArchiveDossier VALUES (1, 'Klantdossier');
INSERT INTO lstArchiveDossier VALUES (2, 'Bouwdossier');
INSERT INTO lstArchiveDossier VALUES (3, 'Contracten');
INSERT INTO lstArchiveFolder VALUES (1, 'Inkomend');
INSERT INTO lstArchiveFolder VALUES (2, 'Uitgaand');
INSERT INTO lstArchiveFolder VALUES (3, 'Intern');

-- The document's object reference, by record type code.
INSERT INTO lstObjectReference VALUES (0, '1');
INSERT INTO lstObjectReference VALUES (1, '2');
INSERT INTO lstObjectReference VALUES (2, '3');
INSERT INTO lstObjectReference VALUES (3, '4');
INSERT INTO lstObjectReference VALUES (4, '14');
INSERT INTO lstObjectReference VALUES (5, '22');
INSERT INTO lstObjectReference VALUES (6, '53');
INSERT INTO lstObjectReference VALUES (7, '59');
INSERT INTO lstObjectReference VALUES (8, '72');
INSERT INTO lstObjectReference VALUES (9, '84');

-- fieldname, counter (the last key given), base, prefix, suffix, length (base 10 only).
INSERT INTO crmPrimaryId VALUES ('documentid', 45, 36, '', '', 5);
INSERT INTO crmPrimaryId VALUES ('attachmentid', 0, 36, '', '', 5);
INSERT INTO crmPrimaryId VALUES ('noteid', 0, 36, '', '', 5);
INSERT INTO crmPrimaryId VALUES ('documentpartyid', 0, 36, '', '', 5);
INSERT INTO crmPrimaryId VALUES ('activityid', 0, 36, '', '', 5);
INSERT INTO crmPrimaryId VALUES ('activitypartyid', 0, 36, '', '', 5);
INSERT INTO crmPrimaryId VALUES ('incidentid', 2, 10, 'I', '', 5);
INSERT INTO crmPrimaryId VALUES ('incidentnumber', 13, 10, 'INC', '', 8);

-- The search per record type: the first column is the record id; the label's {placeholders}
-- name columns of the search.
INSERT INTO crmLookup VALUES ('contact', NULL, '{Contactpersoon} ({Bedrijfsnaam})', 0);
INSERT INTO crmLookup VALUES ('incident', 'SELECT incidents.incidentid AS [Incident ID], incidents.incidentnumber AS [Incidentnummer], incidents.summary AS [Onderwerp], incidents.incidentdate AS [Datum], contacts.contactname AS [Contactpersoon], accounts.name AS [Relatie] FROM incidents LEFT OUTER JOIN contacts ON incidents.contactid = contacts.contactid LEFT OUTER JOIN accounts ON incidents.accountid = accounts.accountid', '{Incidentnummer} {Onderwerp} ({Relatie})', 0);
INSERT INTO crmLookup VALUES ('project', 'SELECT projects.projectid AS [Project ID], projects.name AS [Project], contacts.contactname AS [Contactpersoon], accounts.name AS [Relatie] FROM projects LEFT OUTER JOIN contacts ON projects.contactid = contacts.contactid LEFT OUTER JOIN accounts ON projects.accountid = accounts.accountid', '{Project} ({Relatie})', 0);
INSERT INTO crmLookup VALUES ('contract', 'SELECT contracts.contractid AS [Contract ID], contracts.name AS [Contract], contacts.contactname AS [Contactpersoon], accounts.name AS [Relatie] FROM contracts LEFT OUTER JOIN contacts ON contracts.contactid = contacts.contactid LEFT OUTER JOIN accounts ON contracts.accountid = accounts.accountid', '{Contract} ({Relatie})', 0);
INSERT INTO crmLookup VALUES ('opportunity', 'SELECT opportunities.opportunityid AS [Verkoopkans ID], opportunities.name AS [Verkoopkans], contacts.contactname AS [Contactpersoon], accounts.name AS [Relatie] FROM opportunities LEFT OUTER JOIN contacts ON opportunities.contactid = contacts.contactid LEFT OUTER JOIN accounts ON opportunities.accountid = accounts.accountid', '{Verkoopkans} ({Relatie})', 0);
INSERT INTO crmLookup VALUES ('salesorder', 'SELECT salesorders.salesorderid AS [Verkooporder ID], salesorders.name AS [Verkooporder], contacts.contactname AS [Contactpersoon], accounts.name AS [Relatie] FROM salesorders LEFT OUTER JOIN contacts ON salesorders.contactid = contacts.contactid LEFT OUTER JOIN accounts ON salesorders.accountid = accounts.accountid', '{Verkooporder} ({Relatie})', 0);
INSERT INTO crmLookup VALUES ('invoice', 'SELECT invoices.invoiceid AS [Factuur ID], invoices.name AS [Factuur], contacts.contactname AS [Contactpersoon], accounts.name AS [Relatie] FROM invoices LEFT OUTER JOIN contacts ON invoices.contactid = contacts.contactid LEFT OUTER JOIN accounts ON invoices.accountid = accounts.accountid', '{Factuur} ({Relatie})', 0);
INSERT INTO crmLookup VALUES ('account', 'SELECT accounts.accountid AS [Relatie ID], accounts.name AS [Relatie] FROM accounts', '{Relatie}', 0);
INSERT INTO crmLookup VALUES ('asset', 'SELECT assets.assetid AS [Object ID], assets.name AS [Object], contacts.contactname AS [Contactpersoon], accounts.name AS [Relatie] FROM assets LEFT OUTER JOIN contacts ON assets.contactid = contacts.contactid LEFT OUTER JOIN accounts ON assets.accountid = accounts.accountid', '{Object} ({Relatie})', 0);
INSERT INTO crmLookup VALUES ('campaign', 'SELECT campaigns.campaignid AS [Campagne ID], campaigns.name AS [Campagne], contacts.contactname AS [Contactpersoon], accounts.name AS [Relatie] FROM campaigns LEFT OUTER JOIN contacts ON campaigns.contactid = contacts.contactid LEFT OUTER JOIN accounts ON campaigns.accountid = accounts.accountid', '{Campagne} ({Relatie})', 0);
INSERT INTO crmLookup VALUES ('lstArchiveDossier', NULL, NULL, 1);
INSERT INTO crmLookup VALUES ('lstArchiveFolder', NULL, NULL, 0);

INSERT INTO crmobjecttypes VALUES (1, 'Contactpersoon');
INSERT INTO crmobjecttypes VALUES (2, 'Relatie');
INSERT INTO crmobjecttypes VALUES (3, 'Incident');
INSERT INTO crmobjecttypes VALUES (4, 'Project');
INSERT INTO crmobjecttypes VALUES (14, 'Verkooporder');
INSERT INTO crmobjecttypes VALUES (22, 'Verkoopkans');
INSERT INTO crmobjecttypes VALUES (53, 'Contract');
INSERT INTO crmobjecttypes VALUES (59, 'Campagne');
INSERT INTO crmobjecttypes VALUES (72, 'Object');
INSERT INTO crmobjecttypes VALUES (84, 'Factuur');

INSERT INTO crmLocalization VALUES ('relateto', 'Koppelen aan');
INSERT INTO crmLocalization VALUES ('contact', 'Contactpersoon');
INSERT INTO crmLocalization VALUES ('incident', 'Incident');
INSERT INTO crmLocalization VALUES ('project', 'Project');
INSERT INTO crmLocalization VALUES ('contract', 'Contract');
INSERT INTO crmLocalization VALUES ('opportunity', 'Verkoopkans');
INSERT INTO crmLocalization VALUES ('salesorder', 'Verkooporder');
INSERT INTO crmLocalization VALUES ('invoice', 'Factuur');
INSERT INTO crmLocalization VALUES ('account', 'Relatie');
INSERT INTO crmLocalization VALUES ('asset', 'Object');
INSERT INTO crmLocalization VALUES ('campaign', 'Campagne');
INSERT INTO crmLocalization VALUES ('table_lstArchiveDossier', 'Archiefdossier');
INSERT INTO crmLocalization VALUES ('table_lstArchiveFolder', 'Archiefmap');
INSERT INTO crmLocalization VALUES ('ConnectEmail', 'E-mailadres aan de contactpersoon toevoegen|Voegt het adres toe als e-mailadres 1, 2 of 3');

INSERT INTO crmEntityAttributes VALUES ('EA001', 'Incidents.ProductId', 'Product|Het product waarover het incident gaat');
INSERT INTO crmEntityAttributes VALUES ('EA002', 'products.incidentproduct', 'Incidentproduct');
