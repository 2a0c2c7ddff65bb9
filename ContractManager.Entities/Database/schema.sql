-- Schema of the ContractManager database (SQLite), the store the entity model in
-- ContractManager.ssdl maps onto. Run on an empty database, then seed.sql.

CREATE TABLE "Contacts" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "FirstName" NVARCHAR,
    "Phone" NVARCHAR,
    "Email" NVARCHAR,
    "DateModified" DATETIME NOT NULL,
    "DateCreated" DATETIME NOT NULL,
    "CreatedBy_Id" INTEGER REFERENCES "Users" ("Id"),
    "ModifiedBy_Id" INTEGER REFERENCES "Users" ("Id"),
    "IsEnabled" BIT NOT NULL,
    "Fax" NVARCHAR,
    "Category" NVARCHAR,
    "Name" NVARCHAR,
    "MiddleName" NVARCHAR,
    "Company_id" INTEGER REFERENCES "Contacts" ("Id"),
    "NumberString" NVARCHAR,
    "SsOrTaxNumberString" NVARCHAR,
    "TypeId" NVARCHAR,
    "Address_Id" INTEGER REFERENCES "Addresses" ("Id")
);

CREATE TABLE "ProgramPhaseTypes" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL
);

CREATE TABLE "Programs" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "StartDate" DATETIME,
    "EndDate" DATETIME,
    "AwardDate" DATETIME,
    "DateModified" DATETIME,
    "DateCreated" DATETIME NOT NULL,
    "CreatedBy_Id" INTEGER REFERENCES "Users" ("Id"),
    "ModifiedBy_Id" INTEGER REFERENCES "Users" ("Id"),
    "DisabledOn" DATETIME,
    "CurrentTermExpiryDate" DATETIME,
    "NextNoticeDueBy" DATETIME,
    "ExerciseRequired" NVARCHAR,
    "MaxTermStartDate" DATETIME,
    "MaxTermEndDate" DATETIME,
    "BasePeriodStartDate" DATETIME,
    "BasePeriodEndDate" DATETIME,
    "AwardBasis_Id" INTEGER REFERENCES "AwardBasis" ("Id"),
    "IsActive" BIT NOT NULL,
    "ProgramNumber" NVARCHAR,
    "CorporateLocation_Id" INTEGER REFERENCES "CorporateLocations" ("Id"),
    "CorporateDuns_Id" INTEGER REFERENCES "CorporateDunses" ("Id"),
    "Competition_Id" INTEGER REFERENCES "Competitions" ("Id"),
    "CageCode_Id" INTEGER REFERENCES "CageCodes" ("Id"),
    "LetterContractNumber" NVARCHAR,
    "RfpNumber" NVARCHAR,
    "SubContractNumber" NVARCHAR,
    "PrimeContractNumber" NVARCHAR,
    "Role_id" INTEGER REFERENCES "Roles" ("Id"),
    "ShowCauseCureNoticeDate" DATETIME,
    "ShowCauseCureNotice" BIT,
    "Actions" NVARCHAR,
    "ContractOrdering_Id" INTEGER REFERENCES "ContractOrderings" ("Id"),
    "ResponsibilityCenter" NVARCHAR,
    "SpecialBillingProvisions" NVARCHAR,
    "AuthorizedUsers" NVARCHAR,
    "OriginalEstimatedLifeCycleContractValue" DECIMAL(18,2),
    "CurrentObligatedFunds" DECIMAL(18,2),
    "CurrentEstimatedLifeCycleContractValue" DECIMAL(18,2),
    "ContractIdNumber" NVARCHAR,
    "ProgramPhaseType_Id" INTEGER REFERENCES "ProgramPhaseTypes" ("Id"),
    "PaymentOffice_Id" INTEGER REFERENCES "Contacts" ("Id"),
    "PrimeContractor_Id" INTEGER REFERENCES "PrimeContractors" ("Id"),
    "AwardingAgency_Id" INTEGER REFERENCES "AwardingAgencies" ("Id"),
    "AwardingOffice_Id" INTEGER REFERENCES "AwardingOffices" ("Id"),
    "DepartmentOfRecordsCoordinator_Id" INTEGER REFERENCES "DepartmentOfRecordsCoordinators" ("Id"),
    "InventoriedBy_Id" INTEGER REFERENCES "InventoriedBies" ("Id")
);

CREATE TABLE "UserTypes" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "HasWritePermission" BIT NOT NULL
);

CREATE TABLE "Users" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "UserName" NVARCHAR,
    "Password" NVARCHAR,
    "TimeZoneId" NVARCHAR,
    "DateModified" DATETIME NOT NULL,
    "DateCreated" DATETIME NOT NULL,
    "CreatedBy_Id" INTEGER REFERENCES "Users" ("Id"),
    "ModifiedBy_Id" INTEGER REFERENCES "Users" ("Id"),
    "Token" UNIQUEIDENTIFIER,
    "UserType_Id" INTEGER NOT NULL REFERENCES "UserTypes" ("Id"),
    "Contact_Id" INTEGER NOT NULL REFERENCES "Contacts" ("Id"),
    "IsActive" BIT NOT NULL,
    "PasswordChangeRequiredOnNextLogin" BIT NOT NULL,
    "LastLogin" DATETIME
);

CREATE TABLE "ProgramOwners" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "User_Id" INTEGER NOT NULL REFERENCES "Users" ("Id"),
    "Program_Id" INTEGER NOT NULL REFERENCES "Programs" ("Id"),
    "ProgramRole_Id" INTEGER NOT NULL REFERENCES "ProgramRoles" ("Id"),
    "AssignedOn" DATETIME,
    "UnAssignedOn" DATETIME,
    "IsActive" BIT NOT NULL
);

CREATE TABLE "ProgramRoles" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL
);

CREATE TABLE "OrderModifications" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "ModificationNo" NVARCHAR NOT NULL,
    "EffactiveDate" DATETIME,
    "PopFrom" DATETIME,
    "PopTo" DATETIME,
    "Description" NVARCHAR,
    "DateCreated" DATETIME,
    "CreatedById" INTEGER REFERENCES "Users" ("Id"),
    "OrderType_Id" INTEGER REFERENCES "OrderTypes" ("Id"),
    "Scope_Id" INTEGER REFERENCES "OrderScopes" ("Id"),
    "Order_Id" INTEGER NOT NULL REFERENCES "Orders" ("Id"),
    "DateModified" DATETIME,
    "ModifiedById" INTEGER REFERENCES "Users" ("Id"),
    "PerposalDate" DATETIME,
    "IsActive" BIT NOT NULL,
    "ObligatedAmount" DECIMAL(18,2),
    "FixedPriceAmount" DECIMAL(18,2),
    "CostAmount" DECIMAL(18,2),
    "FeeAmount" DECIMAL(18,2),
    "ChangeType_Id" INTEGER REFERENCES "ChangeTypes" ("Id"),
    "ObligatedAmountAdjustmentType" NVARCHAR,
    "FixedPriceAmountAdjustmentType" NVARCHAR,
    "CostAmountAdjustmentType" NVARCHAR,
    "FeeAmountAdjustmentType" NVARCHAR,
    "CalculatedFeeAmount" DECIMAL(18,2),
    "CalculatedCostAmount" DECIMAL(18,2),
    "CalculatedFixedPriceAmount" DECIMAL(18,2),
    "CalculatedObligatedAmount" DECIMAL(18,2)
);

CREATE TABLE "Orders" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "OrderNo" NVARCHAR NOT NULL,
    "EffactiveDate" DATETIME,
    "PopFrom" DATETIME,
    "PopTo" DATETIME,
    "Description" NVARCHAR,
    "OrderType_Id" INTEGER REFERENCES "OrderTypes" ("Id"),
    "Scope_Id" INTEGER REFERENCES "OrderScopes" ("Id"),
    "Program_Id" INTEGER NOT NULL REFERENCES "Programs" ("Id"),
    "DateCreated" DATETIME,
    "DateModified" DATETIME,
    "CreatedBy_Id" INTEGER REFERENCES "Users" ("Id"),
    "ModifiedBy_Id" INTEGER REFERENCES "Users" ("Id"),
    "PerposalDate" DATETIME,
    "Customer_Id" INTEGER REFERENCES "Contacts" ("Id"),
    "PaymentOffice_Id" INTEGER REFERENCES "Contacts" ("Id"),
    "LimitofFundsPercent" DECIMAL(18,2),
    "LimitofFundsAmount" DECIMAL(18,2),
    "LimitofFundsNotification" DATETIME,
    "IsActive" BIT NOT NULL,
    "RespCenter" NVARCHAR,
    "FeeComulative" DECIMAL(18,2),
    "FixedPriceComulative" DECIMAL(18,2),
    "CostComulative" DECIMAL(18,2),
    "ObligatedAmount" DECIMAL(18,2),
    "TotalComulative" DECIMAL(18,2),
    "ContractAdminBackup_Id" INTEGER REFERENCES "Contacts" ("Id"),
    "ContractAdmin_Id" INTEGER REFERENCES "Contacts" ("Id"),
    "SecurityRequirements" BIT,
    "SecurityRequirementNotes" NVARCHAR
);

CREATE TABLE "OrderScopes" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL,
    "TreePosition" NVARCHAR
);

CREATE TABLE "OrderTypes" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL,
    "TreePosition" NVARCHAR
);

CREATE TABLE "ProgramFolders" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "Program_Id" INTEGER REFERENCES "Programs" ("Id"),
    "CreatedById" INTEGER REFERENCES "Users" ("Id"),
    "DateCreated" DATETIME,
    "ModifiedById" INTEGER REFERENCES "Users" ("Id"),
    "DateModified" DATETIME,
    "Parent_Id" INTEGER REFERENCES "ProgramFolders" ("Id"),
    "IsActive" BIT NOT NULL
);

CREATE TABLE "AffiliatedPrograms" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Program_Id" INTEGER NOT NULL REFERENCES "Programs" ("Id"),
    "AffilatedProgram_Id" INTEGER NOT NULL REFERENCES "Programs" ("Id"),
    "AffiliationType_Id" INTEGER NOT NULL REFERENCES "AffiliationTypes" ("Id")
);

CREATE TABLE "AffiliationTypes" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL,
    "TreePosition" NVARCHAR
);

CREATE TABLE "OptionPeriods" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Number" NVARCHAR,
    "StartDate" DATETIME,
    "EndDate" DATETIME,
    "Program_Id" INTEGER NOT NULL REFERENCES "Programs" ("Id")
);

CREATE TABLE "ProgramProcurementRegulations" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Program_Id" INTEGER NOT NULL REFERENCES "Programs" ("Id"),
    "Regulation_Id" INTEGER NOT NULL REFERENCES "Regulations" ("Id"),
    "Notes" NVARCHAR
);

CREATE TABLE "Regulations" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL,
    "TreePosition" NVARCHAR,
    "TextClass" NVARCHAR
);

CREATE TABLE "AwardBasis" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL,
    "TreePosition" NVARCHAR
);

CREATE TABLE "ContractTypes" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL,
    "TreePosition" NVARCHAR
);

CREATE TABLE "PerformancePlaces" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL,
    "TreePosition" NVARCHAR
);

CREATE TABLE "ServiceOfferings" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL,
    "TreePosition" NVARCHAR
);

CREATE TABLE "Documents" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR,
    "Url" NVARCHAR,
    "SizeInKb" DECIMAL(18,2) NOT NULL,
    "Folder_Id" INTEGER NOT NULL REFERENCES "ProgramFolders" ("Id"),
    "Program_Id" INTEGER NOT NULL REFERENCES "Programs" ("Id"),
    "CreatedById" INTEGER REFERENCES "Users" ("Id"),
    "DateCreated" DATETIME NOT NULL,
    "TypeId" NVARCHAR,
    "IsActive" BIT NOT NULL,
    "DocType" NVARCHAR
);

CREATE TABLE "ChangeMades" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL,
    "TreePosition" NVARCHAR
);

CREATE TABLE "CageCodes" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL,
    "TreePosition" NVARCHAR
);

CREATE TABLE "Competitions" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL,
    "TreePosition" NVARCHAR
);

CREATE TABLE "CorporateDunses" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL,
    "TreePosition" NVARCHAR
);

CREATE TABLE "CorporateLocations" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL,
    "TreePosition" NVARCHAR
);

CREATE TABLE "ChangeTypes" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL,
    "TreePosition" NVARCHAR
);

CREATE TABLE "Roles" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL,
    "TreePosition" NVARCHAR
);

CREATE TABLE "ContractMods" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "ContractModNumber" NVARCHAR,
    "Comments" NVARCHAR,
    "EffectiveDate" DATETIME,
    "ChangeType_Id" INTEGER REFERENCES "ChangeTypes" ("Id"),
    "Program_Id" INTEGER NOT NULL REFERENCES "Programs" ("Id"),
    "TreePosition" NVARCHAR,
    "ChangeType1_Id" INTEGER REFERENCES "ChangeTypes" ("Id"), -- ChangeType.ContractMods1, no property in ContractMod
    "ChangeType2_Id" INTEGER REFERENCES "ChangeTypes" ("Id"), -- ChangeType.ContractMods2, no property in ContractMod
    "Program1_Id" INTEGER REFERENCES "Programs" ("Id"), -- Program.ContractMods1, no property in ContractMod
    "Program2_Id" INTEGER REFERENCES "Programs" ("Id") -- Program.ContractMods2, no property in ContractMod
);

CREATE TABLE "ContractOrderings" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL,
    "TreePosition" NVARCHAR
);

CREATE TABLE "TermAndConditions" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Term_Id" INTEGER REFERENCES "Terms" ("Id"),
    "Date" DATETIME,
    "Description" NVARCHAR,
    "Program_Id" INTEGER NOT NULL REFERENCES "Programs" ("Id")
);

CREATE TABLE "Terms" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL,
    "TreePosition" NVARCHAR
);

CREATE TABLE "ProgramHistories" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Discription" NVARCHAR,
    "DateCreated" DATETIME NOT NULL,
    "DateModified" DATETIME NOT NULL,
    "CreatedBy_Id" INTEGER NOT NULL REFERENCES "Users" ("Id"),
    "ModifiedBy_Id" INTEGER NOT NULL REFERENCES "Users" ("Id"),
    "Program_Id" INTEGER NOT NULL REFERENCES "Programs" ("Id")
);

CREATE TABLE "Logs" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "EntityType" NVARCHAR,
    "NewValues" NVARCHAR,
    "OldValues" NVARCHAR,
    "Message" NVARCHAR,
    "DateCreated" DATETIME NOT NULL,
    "CreatedBy_Id" INTEGER NOT NULL REFERENCES "Users" ("Id"),
    "EntityId" NVARCHAR
);

CREATE TABLE "Addresses" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "City" NVARCHAR,
    "PostalCode" NVARCHAR,
    "State" NVARCHAR,
    "Street" NVARCHAR,
    "Country_Id" INTEGER REFERENCES "Countries" ("Id")
);

CREATE TABLE "Countries" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "OldId" INTEGER
);

CREATE TABLE "PrimeContractors" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL
);

CREATE TABLE "InventoriedBies" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL
);

CREATE TABLE "AwardingAgencies" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL
);

CREATE TABLE "AwardingOffices" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL
);

CREATE TABLE "DepartmentOfRecordsCoordinators" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL,
    "IsActive" BIT NOT NULL
);

CREATE TABLE "ProgramContacts" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Program_Id" INTEGER NOT NULL REFERENCES "Programs" ("Id"),
    "Contact_Id" INTEGER NOT NULL REFERENCES "Contacts" ("Id"),
    "ContactType_Id" INTEGER NOT NULL REFERENCES "ContactTypes" ("Id")
);

CREATE TABLE "ContactTypes" (
    "Id" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
    "Name" NVARCHAR NOT NULL
);

-- Join table of Program.ContractTypes and ContractType.Programs
CREATE TABLE "ProgramContractTypes" (
    "Program_Id" INTEGER NOT NULL REFERENCES "Programs" ("Id"),
    "ContractType_Id" INTEGER NOT NULL REFERENCES "ContractTypes" ("Id"),
    PRIMARY KEY ("Program_Id", "ContractType_Id")
);

-- Join table of Program.PerformancePlaces and PerformancePlace.Programs
CREATE TABLE "ProgramPerformancePlaces" (
    "Program_Id" INTEGER NOT NULL REFERENCES "Programs" ("Id"),
    "PerformancePlace_Id" INTEGER NOT NULL REFERENCES "PerformancePlaces" ("Id"),
    PRIMARY KEY ("Program_Id", "PerformancePlace_Id")
);

-- Join table of Program.ServiceOfferings and ServiceOffering.Programs
CREATE TABLE "ProgramServiceOfferings" (
    "Program_Id" INTEGER NOT NULL REFERENCES "Programs" ("Id"),
    "ServiceOffering_Id" INTEGER NOT NULL REFERENCES "ServiceOfferings" ("Id"),
    PRIMARY KEY ("Program_Id", "ServiceOffering_Id")
);

-- Join table of Order.AccountingManagers and Contact.AccountManagerOrders
CREATE TABLE "OrderAccountingManagers" (
    "Order_Id" INTEGER NOT NULL REFERENCES "Orders" ("Id"),
    "Contact_Id" INTEGER NOT NULL REFERENCES "Contacts" ("Id"),
    PRIMARY KEY ("Order_Id", "Contact_Id")
);

-- Join table of Order.ContractingOfficers and Contact.ContractingOfficerOrders
CREATE TABLE "OrderContractingOfficers" (
    "Order_Id" INTEGER NOT NULL REFERENCES "Orders" ("Id"),
    "Contact_Id" INTEGER NOT NULL REFERENCES "Contacts" ("Id"),
    PRIMARY KEY ("Order_Id", "Contact_Id")
);

-- Join table of ContractMod.ChangeMades and ChangeMade.ContractMods
CREATE TABLE "ContractModChangeMades" (
    "ContractMod_Id" INTEGER NOT NULL REFERENCES "ContractMods" ("Id") ON DELETE CASCADE,
    "ChangeMade_Id" INTEGER NOT NULL REFERENCES "ChangeMades" ("Id"),
    PRIMARY KEY ("ContractMod_Id", "ChangeMade_Id")
);

-- Join table of OrderModification.ChangeMades and ChangeMade.OrderModifications
CREATE TABLE "OrderModificationChangeMades" (
    "OrderModification_Id" INTEGER NOT NULL REFERENCES "OrderModifications" ("Id"),
    "ChangeMade_Id" INTEGER NOT NULL REFERENCES "ChangeMades" ("Id"),
    PRIMARY KEY ("OrderModification_Id", "ChangeMade_Id")
);
