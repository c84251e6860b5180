-- The tests' own data: the week of Monday 2026-12-07.
INSERT INTO Users (idUsers, username, password, idEmployees, onlyIsData) VALUES ('U2', 'nofunction', 'x', NULL, 0), ('U3', 'ana', 'x', 'E1', 1);
INSERT INTO UsersFunctions (idUsersFunctions, idUsers, oidFunction) VALUES ('F3', 'U3', 'b6a1d3f0-5c2e-4f7a-9e1d-7c3b2a4e8f10');
INSERT INTO Department (idDepartment, name) VALUES ('D1', 'Production');
INSERT INTO Employees (idEmployees, number, name, idDepartment, removeLunchHour) VALUES ('E1', 1, 'Ana', 'D1', 1), ('E2', 2, 'Bruno', 'D1', 0);
INSERT INTO Schedules (idSchedules, isento, isentoBreakTime, notDiscountBreakIfWorkLessThan) VALUES ('S1', 0, NULL, '05:00'), ('S2', 1, '00:30', '00:00');
INSERT INTO SchedulesBreaks (idSchedulesBreaks, idSchedules, startTime, endTime) VALUES ('B1', 'S1', '12:00', '13:00');
INSERT INTO EmployeesSchedules (idEmployeesSchedules, idEmployees, idSchedules, weekDay) VALUES ('ES1', 'E1', 'S1', 1), ('ES2', 'E1', 'S1', 2), ('ES3', 'E1', 'S2', 3);
INSERT INTO Tasks (idTasks, name) VALUES ('T1', 'Assembly'), ('T2', 'Packing');
INSERT INTO TaskManagementMovements (idTaskManagementMovements, idEmployees, idTasks, date, approved) VALUES
 ('M1', 'E1', 'T1', '2026-12-07 08:00:00', 1), ('M2', 'E1', 'T2', '2026-12-07 17:00:00', 1),
 ('M3', 'E1', 'T1', '2026-12-08 08:00:00', 1), ('M4', 'E1', 'T1', '2026-12-08 12:00:00', 1),
 ('M5', 'E1', 'T1', '2026-12-09 08:00:00', 1), ('M6', 'E1', 'T1', '2026-12-09 17:00:00', 0),
 ('M7', 'E1', 'T1', '2026-12-10 08:00:00', 1), ('M8', 'E1', 'T1', '2026-12-10 17:00:00', 1),
 ('M9', 'E2', 'T2', '2026-12-07 09:00:00', 1), ('M10', 'E2', 'T2', '2026-12-07 12:00:00', 1),
 ('M11', 'E2', 'T2', '2026-12-07 13:00:00', 1), ('M12', 'E2', 'T2', '2026-12-07 18:00:00', 1);
INSERT INTO WorkResume (idWorkResume, idEmployees, startDate, validatedForExport) VALUES ('W1', 'E1', '2026-12-07 00:00:00', 0);
