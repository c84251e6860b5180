/*
 * Holds the SQL text that the Employees data class runs against SQL Server for employees,
 * absences, vacations, RFID cards, fingerprints, faces and related lookups. The strings are static
 * fields whose numbered placeholders follow .NET composite formatting, so the caller supplies the
 * values by position. Inserts add link rows between an employee and a card, fingerprint or face.
 * Deletes are soft: they stamp deletedAt and never remove rows. Reads therefore skip rows where
 * deletedAt is set.
 */
using Microsoft.ApplicationBlocks.Data;
using time.track.utils;
using System.Data.SqlClient;

namespace Data
{
  public partial class Employees : MainObject
  {
    /// <summary>
    /// Every statement that writes or compares quoted dates starts with SET DATEFORMAT ymd. This
    /// makes SQL Server read literals such as createdAt as year-month-day whatever the session
    /// language is. Without it the same string could be read with day and month swapped, or
    /// rejected. The link row carries its own id ({0}), the employee id ({1}), the card id ({2})
    /// and the creation time ({3}).
    /// </summary>
    private static string SQL_INSERT_Employee_RFIDCards = "SET DATEFORMAT ymd INSERT INTO EmployeesRfidCards (idEmployeesRfidCards, idEmployees, idRFIDCards, createdAt) Values('{0}', '{1}', '{2}', '{3}')";
    private static string SQL_INSERT_RFIDCard = "SET DATEFORMAT ymd INSERT INTO RfidCards (idRfidCards, number, active,customID, createdAt) Values('{0}', '{1}', '{2}', '{3}', '{4}')";
    /// <summary>
    /// Same shape as the card link. Here {2} is the fingerprint id.
    /// </summary>
    private static string SQL_INSERT_Employee_FingerPrint = "SET DATEFORMAT ymd INSERT INTO EmployeesFingerPrint (idEmployeesFingerPrint, idEmployees, idFingerPrint, createdAt) Values('{0}', '{1}', '{2}', '{3}')";
    /// <summary>
    /// Same shape again. Here {2} is the face id.
    /// </summary>
    private static string SQL_INSERT_Employee_Face = "SET DATEFORMAT ymd INSERT INTO EmployeesFace (idEmployeesFace, idEmployees, idFace, createdAt) Values('{0}', '{1}', '{2}', '{3}')";
    /// <summary>
    /// The placeholders are not in column order. The WHERE id is {22}, rhEmployeeNumber is {23} and
    /// updatedAt is {24}. The argument array therefore needs 25 entries with the employee id at
    /// index 22. Putting the values in column order would write the id into rhEmployeeNumber.
    /// </summary>
    private static string SQL_UPDATE_EmployeeWithoutWrkHour = "SET DATEFORMAT ymd UPDATE [Employees] SET number = '{0}', name = '{1}', gender = '{2}', dateBirth = '{3}', idDepartment = '{4}', idProfile = '{5}', fiscalNumber = '{6}', identityTicket = '{7}', identityTicketDate = '{8}', identityTicketCity = '{9}', nationality = '{10}', address = '{11}', postalCode = '{12}', city = '{13}', personalHousePhone = '{14}', personalMobilePhone = '{15}', personalEmail = '{16}', photo = '{17}', enable = '{18}', socialSecurity = '{19}', idAcademicDegree = '{20}', minWeekHours = '{21}', rhEmployeeNumber='{23}', updatedAt = '{24}' WHERE idEmployees = '{22}'";
    /// <summary>
    /// The employee id is {1} and the timestamp is {2}. Passing (dept, id, now) keeps the WHERE on
    /// the right row.
    /// </summary>
    private static string SQL_UPDATE_EmployeeDepartment = "SET DATEFORMAT ymd UPDATE [Employees] SET idDepartment = '{0}', updatedAt = '{2}' WHERE idEmployees = '{1}'";
    private static string SQL_UPDATE_AbsencesReason = "SET DATEFORMAT ymd UPDATE [Absences] SET reason = '{0}', updatedAt = '{2}' WHERE idAbsences = '{1}'";
    /// <summary>
    /// The vacation id sits at {5}, between numberDays {4} and typeVacation {6}. updatedAt is {7}.
    /// </summary>
    private static string SQL_UPDATE_Vacations = "SET DATEFORMAT ymd UPDATE [Vacations] SET startDate = '{0}', endDate = '{1}', observations = '{2}', approved = '{3}', numberDays = '{4}', typeVacation = '{6}', updatedAt = '{7}' WHERE idVacations = '{5}'";
    /// <summary>
    /// The card id is {2}. customID {3} and updatedAt {4} follow it.
    /// </summary>
    private static string SQL_UPDATE_RFIDCard = "SET DATEFORMAT ymd UPDATE [RfidCards] SET number = '{0}', active = '{1}', customID = '{3}', updatedAt = '{4}' WHERE idRfidCards = '{2}'";
    /// <summary>
    /// deletedAt IS NULL in the WHERE makes a second delete match zero rows. The first deletion
    /// time is therefore kept.
    /// </summary>
    private static string SQL_DEL_Absences = "SET DATEFORMAT ymd UPDATE Absences SET deletedAt = '{1}' WHERE deletedAt IS NULL AND idAbsences = '{0}'";
    /// <summary>
    /// Like the plain absence delete, but it also stores the justify text {2} in the same update.
    /// </summary>
    private static string SQL_DEL_AbsencesWithJustification = "SET DATEFORMAT ymd UPDATE Absences SET deletedAt = '{1}', justify = '{2}' WHERE deletedAt IS NULL AND idAbsences = '{0}'";
    private static string SQL_DEL_Employee_Absences = "SET DATEFORMAT ymd UPDATE EmployeeAbsences SET deletedAt = '{2}' WHERE deletedAt IS NULL AND idEmployee = '{0}' AND idAbsences = '{1}'";
    private static string SQL_DEL_Employee_Vacations = "SET DATEFORMAT ymd UPDATE EmployeeVacations SET deletedAt = '{2}' WHERE deletedAt IS NULL AND idEmployees = '{0}' AND idVacations = '{1}'";
    private static string SQL_DEL_Vacations = "SET DATEFORMAT ymd UPDATE Vacations SET deletedAt = '{1}' WHERE deletedAt IS NULL AND idVacations = '{0}'";
    /// <summary>
    /// Overwrites observations with {2} while soft-deleting the vacation.
    /// </summary>
    private static string SQL_DEL_VacationsWithJustification = "SET DATEFORMAT ymd UPDATE Vacations SET deletedAt = '{1}', observations = '{2}' WHERE deletedAt IS NULL AND idVacations = '{0}'";
    private static string SQL_DEL_Employee_RFIDCards = "SET DATEFORMAT ymd UPDATE EmployeesRfidCards SET deletedAt = '{2}' WHERE deletedAt IS NULL AND idEmployees = '{0}' AND idRFIDCards = '{1}'";
    private static string SQL_DEL_RFIDCard = "SET DATEFORMAT ymd UPDATE RfidCards SET deletedAt = '{1}' WHERE deletedAt IS NULL AND idRfidCards = '{0}'";
    private static string SQL_DEL_Employee_FingerPrint = "SET DATEFORMAT ymd UPDATE EmployeesFingerPrint SET deletedAt = '{2}' WHERE deletedAt IS NULL AND idEmployees = '{0}' AND idFingerPrint = '{1}'";
    private static string SQL_DEL_FingerPrint = "SET DATEFORMAT ymd UPDATE FingerPrint SET deletedAt = '{1}' WHERE deletedAt IS NULL AND idFingerPrint = '{0}'";
    private static string SQL_DEL_Face = "SET DATEFORMAT ymd UPDATE Face SET deletedAt = '{1}' WHERE deletedAt IS NULL AND idFace = '{0}'";
    private static string SQL_GET_ALL_Absences = "SET DATEFORMAT ymd SELECT [idAbsences], [startDate], [endDate], [numberDays], [reason], [comments], [approved] FROM Absences WHERE deletedAt IS NULL ";
    private static string SQL_GET_Vacations_Type = "SET DATEFORMAT ymd SELECT typeVacation FROM Vacations  WHERE deletedAt IS NULL AND idVacations = '{0}'";
    /// <summary>
    /// The implicit inner joins keep an absence only if it has a live EmployeeAbsences link, a
    /// matching reason, an employee with a department and a process row whose AuxID equals the
    /// absence id. Missing any one of these drops the absence from the result.
    /// </summary>
    private static string SQL_GET_ALL_AbsencesWDetails = "SET DATEFORMAT ymd SELECT Absences.idAbsences, startDate, endDate, numberDays, r.name as 'nameReason', Absences.approved, Absences.comments, e.name as 'nameEmployee', e.idEmployees as 'idEmployee',dp.idDepartment, dp.name as 'department', p.pID, hours, minutes, r.backColor, r.textColor, r.countAbsenteeism, r.discountFromExpectedHours, r.countToEffectiveHours, r.discountFromCompensatoryBreak, r.isExported, r.backColorYellowExportGerhup, r.differentColorsWhenMovements, r.backColorWhenMovements, r.textColorWhenMovements, r.alertsWhenMovements, r.abbreviation, r.mandatoryAddJustificationDocument, r.absenceTimeIsAddedToTheEffectiveHoursColumn, r.addAbsencesOnHolidaysIfHaveSchedule, r.countAsDayOff FROM Absences, reasons r, EmployeeAbsences as ea, Employees as e, Department as dp , process p  WHERE Absences.deletedAt IS NULL AND ea.deletedAt IS NULL AND Absences.idAbsences = ea.idAbsences AND Absences.reason = r.idReasons AND ea.idEmployee = e.idEmployees AND dp.idDepartment = e.idDepartment AND Absences.idAbsences = p.AuxID ORDER BY idAbsences ASC";
    /// <summary>
    /// Has no placeholders and no SET DATEFORMAT. The verbatim string is concatenated once, when
    /// the type initialises. The text Parameters.BoolToInt(true) returns is fixed into the active
    /// filter for the life of the process. Only fingerprints of enabled employees, linked through a
    /// live link row, are returned.
    /// </summary>
    private static string SQL_GET_ALL_FINGER_PRINTS =  @" SELECT fp.idFingerPrint,fp.[index],fp.template,fp.active,fp.password ,emp.idEmployees,emp.number,fp.idFingerPrintType,fp.templateBytes FROM FingerPrint fp, Employees emp, EmployeesFingerPrint fpEmp WHERE fp.deletedAt IS NULL AND fpEmp.deletedAt IS NULL AND fp.idFingerPrint = fpEmp.idFingerPrint AND emp.idEmployees = fpEmp.idEmployees AND emp.enable = 'true' AND  fp.active = '" + Parameters.BoolToInt(true) + @"' ";
    private static string SQL_GET_EmployeeByPassword = " SET DATEFORMAT ymd SELECT [idEmployees], [number], [password], [name] FROM Employees WHERE password = '{0}' ";
    /// <summary>
    /// MAX over no live employees returns one row holding NULL, not zero rows. Callers get a null
    /// value when the table has no live employees.
    /// </summary>
    private static string SQL_GET_LastEmployeeNumber = "SET DATEFORMAT ymd SELECT MAX(number) FROM Employees WHERE deletedAt IS NULL";
    /// <summary>
    /// {0} is used twice, once for the link and once for the employee row. A single argument
    /// filters both sides of the join.
    /// </summary>
    private static string SQL_GET_Employee_Absences = "SET DATEFORMAT ymd SELECT Absences.idAbsences, startDate, endDate, numberDays, r.name as reason, comments, approved, approvedBySuperior, e.number, e.name, e.idEmployees,hours,minutes, r.backColor, r.textColor, r.idReasons, r.countAbsenteeism, r.discountFromExpectedHours, r.countToEffectiveHours, r.discountFromCompensatoryBreak, r.isExported, r.backColorYellowExportGerhup, r.differentColorsWhenMovements, r.backColorWhenMovements, r.textColorWhenMovements, r.alertsWhenMovements, r.abbreviation, r.mandatoryAddJustificationDocument, r.absenceTimeIsAddedToTheEffectiveHoursColumn, r.addAbsencesOnHolidaysIfHaveSchedule, r.countAsDayOff FROM Absences, reasons r, EmployeeAbsences as ea, Employees as e  WHERE Absences.deletedAt IS NULL AND ea.deletedAt IS NULL AND idReasons = reason AND ea.idEmployee = '{0}' AND ea.idAbsences = Absences.idAbsences AND e.idEmployees = '{0}'";
    /// <summary>
    /// A row is counted by the year {1} and month {2} of its start date only. An absence from 30
    /// March to 2 April falls entirely in March. It also needs reason {3} and approval by both
    /// flags.
    /// </summary>
    private static string SQL_GET_Employee_Month_Absences = "SET DATEFORMAT ymd SELECT a.idAbsences, a.startDate, a.endDate,a.hours,a.minutes,a.numberDays FROM Absences as a, EmployeeAbsences as ea  WHERE a.deletedAt IS NULL AND ea.deletedAt IS NULL AND  ea.idEmployee = '{0}' AND  ea.idAbsences = a.idAbsences AND DATEPART(year,a.startdate) = '{1}' AND DATEPART(month,a.startdate) = '{2}' AND a.reason = '{3}' AND approved = 1 AND approvedBySuperior = 1 ";
    /// <summary>
    /// Both startDate and endDate must lie within {1}..{2}, and BETWEEN includes both ends. A
    /// vacation that starts inside the period but ends after it is not returned. Only rows with
    /// approved = 0 are listed.
    /// </summary>
    private static string SQL_GET_Employee_VacationsByPeriodToApprove = "SET DATEFORMAT ymd SELECT Vacations.idVacations, startDate, endDate, observations, approved, approvedBySuperior, e.number, e.name, e.idEmployees, [numberDays] FROM Vacations, EmployeeVacations as ev, Employees as e  WHERE Vacations.deletedAt IS NULL AND ev.deletedAt IS NULL AND ev.idEmployees = '{0}' AND ev.idVacations = Vacations.idVacations AND e.idEmployees = '{0}' AND approved = 0 AND startDate BETWEEN '{1}' AND '{2}' AND endDate BETWEEN '{1}' AND '{2}'";
    /// <summary>
    /// Uses the same start-month rule as the monthly absences query, without a reason filter.
    /// </summary>
    private static string SQL_GET_Employee_Month_Vacations = "SET DATEFORMAT ymd SELECT v.idVacations, v.startDate, v.endDate, [numberDays] FROM Vacations as v, EmployeeVacations as ev  WHERE v.deletedAt IS NULL AND ev.deletedAt IS NULL AND ev.idEmployees = '{0}' AND ev.idVacations = v.idVacations AND DATEPART(year,v.startdate) = '{1}' AND DATEPART(month,startdate) = '{2}' AND approved = 1 AND approvedBySuperior = 1 ";
    /// <summary>
    /// SELECT * returns the columns in table order, so readers of this result depend on the
    /// RfidCards layout.
    /// </summary>
    private static string SQL_GET_RFIDCards = "SET DATEFORMAT ymd SELECT * FROM RfidCards WHERE deletedAt IS NULL AND number = '{0}' AND active = '{1}'";
    /// <summary>
    /// Only active, live cards on live links are returned. An employee may have several, one row
    /// each.
    /// </summary>
    private static string SQL_Get_Employee_CardNumber = "SET DATEFORMAT ymd SELECT rc.number,rc.customID FROM EmployeesRfidCards as erc, RfidCards as rc WHERE erc.deletedAt IS NULL AND rc.deletedAt IS NULL AND erc.idEmployees = '{0}' AND erc.idRfidCards = rc.idRfidCards AND rc.active = 1";

    private static string SQL_GET_FingerPrint = "SET DATEFORMAT ymd SELECT * FROM FingerPrint WHERE deletedAt IS NULL AND idFingerPrint = '{0}'";

    /// <summary>
    /// Returns every live card with no filter on active state.
    /// </summary>
    private static string SQL_GET_RFIDCardsToMobile = "SET DATEFORMAT ymd SELECT idRfidCards, number, active, customID FROM RfidCards  WHERE deletedAt IS NULL ";

    private static string SQL_GET_EmployeesRFIDCardsToMobile = "SET DATEFORMAT ymd SELECT idEmployeesRfidCards, idEmployees, idRfidCards FROM EmployeesRfidCards WHERE deletedAt IS NULL ";

    private static string SQL_GET_ProfileToMobile = "SET DATEFORMAT ymd SELECT idProfile, name, description, worktype FROM Profile WHERE deletedAt IS NULL ";

    private static string SQL_GET_UsersToMobile = "SET DATEFORMAT ymd SELECT idUsers, name, username, password FROM Users WHERE deletedAt IS NULL ";

    /// <summary>
    /// GROUP BY collapses many automatic in/out rows into one row per employee who has at least one
    /// live entry.
    /// </summary>
    private static string SQL_GET_EmployeesAutomaticaInsOutsGroup = "SET DATEFORMAT ymd SELECT [idEmployee] FROM [EmployeesAutomaticInsOuts] WHERE deletedAt IS NULL GROUP BY [idEmployee] ";
    /// <summary>
    /// Targets a single automatic in/out row by its own id, not by employee.
    /// </summary>
    private static string SQL_DELETE_EmployeesAutomaticaInsOuts = "SET DATEFORMAT ymd UPDATE EmployeesAutomaticInsOuts SET deletedAt = '{1}' WHERE deletedAt IS NULL AND [idEmployeesAutomaticInsOuts] = '{0}'";
    private static string SQL_GET_SupIdByEmp = "SELECT idSuperior, name FROM Employees WHERE deletedAt IS NULL AND idEmployees ='{0}'";
    /// <summary>
    /// Returns one row per live employee with these initials. No rows means the initials are free,
    /// and more than one means they are already shared.
    /// </summary>
    private static string SQL_CHECK_INICIALS = "SELECT idEmployees FROM Employees WHERE deletedAt IS NULL AND initials='{0}' ";

  }
}
