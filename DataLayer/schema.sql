-- The tables that the data layer and the logic read and write.
CREATE TABLE Department (idDepartment uuid PRIMARY KEY, name text, deletedAt timestamp);
CREATE TABLE Employees (idEmployees uuid PRIMARY KEY, number int, name text, idDepartment uuid,
    createdAt timestamp, updatedAt timestamp, deletedAt timestamp);
CREATE TABLE Reasons (idReasons uuid PRIMARY KEY, name text, abbreviation text, textColor text, backColor text,
    discountFromExpectedHours int, countToEffectiveHours boolean, discountFromCompensatoryBreak boolean,
    countAsDayOff boolean, deletedAt timestamp);
CREATE TABLE Absences (idAbsences uuid PRIMARY KEY, idEmployees uuid, reason uuid, startDate timestamp, endDate timestamp,
    numberDays int, hours int, minutes int, deletedAt timestamp);
CREATE TABLE UsersReasons (idUsers uuid, idReasons uuid, deletedAt timestamp);
CREATE TABLE ReasonsContingent (idReasonsContingent uuid PRIMARY KEY, idReasons uuid, deletedAt timestamp);
CREATE TABLE Contracts (idContract uuid PRIMARY KEY, deletedAt timestamp);
CREATE TABLE EmployeeContract (idEmployeeContract uuid PRIMARY KEY, idEmployee uuid, idContract uuid, startDate timestamp,
    deletedAt timestamp);
CREATE TABLE AuditLog (id uuid PRIMARY KEY, idEmployees uuid, app text, ipAddress text, tableName text, recordId uuid,
    action text, actionDate timestamp, oldValues text, newValues text, operationType text, operationResult text,
    pageName text, browser text, device text, searchCriteria text, searchResults text);
CREATE TABLE Parameters (idParameters uuid PRIMARY KEY, vacationsTextColor text, vacationsBackColor text, vacationsCode text,
    holidaysTextColor text, holidaysBackColor text, weekendsTextColor text, weekendsBackColor text, deletedAt timestamp);
INSERT INTO Parameters (idParameters, vacationsTextColor, vacationsBackColor, vacationsCode, holidaysTextColor,
    holidaysBackColor, weekendsTextColor, weekendsBackColor)
    VALUES (gen_random_uuid(), 'White', 'Green', 'V', 'White', 'Red', 'Black', 'LightGray');
CREATE TABLE Schedules (idSchedules uuid PRIMARY KEY, name text, abbreviation text, textColor text, color text,
    startTime time, stopTime time, deletedAt timestamp);
CREATE TABLE EmployeesSchedules (idEmployees uuid, idSchedules uuid, scheduleDate timestamp, deletedAt timestamp);
CREATE TABLE Holidays (idHolidays uuid PRIMARY KEY, holidayDate timestamp, deletedAt timestamp);
CREATE TABLE Vacations (idVacations uuid PRIMARY KEY, idEmployees uuid, startDate timestamp, deletedAt timestamp);
CREATE TABLE TaskManagement (idTaskManagement uuid PRIMARY KEY, taskManagementIndexType int,
    taskManagementIndexValue double precision, countToPackageHours boolean, average double precision);
CREATE TABLE TaskManagementProduction (idTaskManagementProduction uuid PRIMARY KEY, idEmployees uuid, idTaskManagement uuid,
    startDate timestamp, endDate timestamp, numberMinutes int, quantity double precision,
    indexProduction double precision, packageHours double precision);
