-- The tables that the week view and its sign-in read, with only the columns they use.
-- Dates are written 'yyyy-MM-dd HH:mm:ss'; times of day 'HH:mm'; weekDay 0 is Sunday.
CREATE TABLE Users (idUsers VARCHAR(36) PRIMARY KEY, username VARCHAR(50), password VARCHAR(50), idEmployees VARCHAR(36), onlyIsData BIT NOT NULL DEFAULT 0, deletedAt DATETIME);
CREATE TABLE UsersFunctions (idUsersFunctions VARCHAR(36) PRIMARY KEY, idUsers VARCHAR(36), oidFunction VARCHAR(36), deletedAt DATETIME);
CREATE TABLE Department (idDepartment VARCHAR(36) PRIMARY KEY, name VARCHAR(100), deletedAt DATETIME);
CREATE TABLE Employees (idEmployees VARCHAR(36) PRIMARY KEY, number INT, name VARCHAR(100), idDepartment VARCHAR(36), removeLunchHour BIT NOT NULL DEFAULT 0, removeLunchHourWithoutMoviments BIT NOT NULL DEFAULT 0, deletedAt DATETIME);
CREATE TABLE Schedules (idSchedules VARCHAR(36) PRIMARY KEY, isento BIT NOT NULL DEFAULT 0, isentoBreakTime VARCHAR(5), notDiscountBreakIfWorkLessThan VARCHAR(5) NOT NULL DEFAULT '00:00', deletedAt DATETIME);
CREATE TABLE SchedulesBreaks (idSchedulesBreaks VARCHAR(36) PRIMARY KEY, idSchedules VARCHAR(36), startTime VARCHAR(5), endTime VARCHAR(5), deletedAt DATETIME);
CREATE TABLE EmployeesSchedules (idEmployeesSchedules VARCHAR(36) PRIMARY KEY, idEmployees VARCHAR(36), idSchedules VARCHAR(36), weekDay INT, deletedAt DATETIME);
CREATE TABLE Tasks (idTasks VARCHAR(36) PRIMARY KEY, name VARCHAR(100), deletedAt DATETIME);
CREATE TABLE TaskManagementMovements (idTaskManagementMovements VARCHAR(36) PRIMARY KEY, idEmployees VARCHAR(36), idTasks VARCHAR(36), date DATETIME, approved BIT NOT NULL DEFAULT 0, deletedAt DATETIME);
CREATE TABLE WorkResume (idWorkResume VARCHAR(36) PRIMARY KEY, idEmployees VARCHAR(36), startDate DATETIME, validatedForExport BIT NOT NULL DEFAULT 0, deletedAt DATETIME);

-- the first user, who may open the week view
INSERT INTO Users (idUsers, username, password) VALUES ('00000000-0000-0000-0000-000000000001', 'admin', 'admin');
INSERT INTO UsersFunctions (idUsersFunctions, idUsers, oidFunction) VALUES ('00000000-0000-0000-0000-000000000001', '00000000-0000-0000-0000-000000000001', 'b6a1d3f0-5c2e-4f7a-9e1d-7c3b2a4e8f10');
