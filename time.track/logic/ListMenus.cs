/*
 * Declares the ListMenus enumeration, a flat list of named values that blank lines split into
 * families such as employees, absences and vacations, package hours, schedules, devices, task
 * management, patrols, sectors, proof of life and many report names. No member is given an
 * explicit value, so each one takes the integer of its position, counting from zero in the order
 * written. Member order therefore decides every number, and nothing else in the file assigns or
 * checks them.
 */
using System;
using System.Drawing.Imaging;
using System.Threading;
using log4net;
using Microsoft.Win32;
using pteidlib;
using time.track.logic.Dtos;
using time.track.utils;

namespace time.track.logic
{
    /// <summary>
    /// Enum ListMenus
    /// É uma enumeração (enum) que representa diferentes módulos ou seções da aplicação.
    /// Cada valor na enumeração corresponde a um módulo ou seção específica da aplicação.
    /// </summary>
    public enum ListMenus
    {
        /// <summary>
        /// Home is the first member, so it has the value 0, and it is also what default(ListMenus)
        /// and any unset ListMenus field or variable hold.
        /// </summary>
        Home,
        Monitor,
        Statistics,
        MovimentsDashboard,

        /// <summary>
        /// Numbering carries on across the blank lines, which only group names and never restart
        /// the count: MovimentsDashboard is 3, so Employees is 4 and EmployeesCreate is 5.
        /// </summary>
        Employees,
        EmployeesCreate,
        EmployeesUpdate,
        EmployeesApprovals,
        HistoricDataChanged,

        /// <summary>
        /// A member inserted inside a group, for example between EmployeesAbsences and
        /// EmployeesAbsencesApprovals, moves every later member up by one, so an integer already
        /// stored or compared for a later member would then name a different value.
        /// </summary>
        EmployeesAbsences,
        EmployeesAbsencesApprovals,

        EmployeesVacations,
        EmployeesVacationsApprovals,
        EmployeesVacationsNotAllowed,

        MarksEmployees,
        EmployeesSchedule,

        EmployeeMoviments,
        MovementsApprovals,

        EmployeesWorkResume,
        EmployeesWorkResumeExtraHours,
        EmployeeSuperior,

        /// <summary>
        /// Report-named members are not kept in one block: more follow in the run starting at
        /// ReportWorkDays and in later groups, so no single contiguous range of values covers all
        /// of them.
        /// </summary>
        ReportAllEmployee,
        ReportOneEmployee,
        ReportBirthdays,
        ValidityOfContracts,
        ReportCareerFunction,
        ReportTraining,
        ReportSalary,
        ReportEmpRegister,

        PackageHours,
        PackageHoursAvailable,
        PackageHoursApprovals,
        PackageHoursManuals,
        PackageHoursReportDayResume,
        PackageHoursReportTotalsPeriod,
        PackageHoursReportDetailsPeriod,

        Schedules,
        SchedulesCreate,
        SchedulesUpdate,
        SchedulesDelete,
        ConsultSchedule,

        Profiles,
        ProfilesConsult,

        SequencialWorkPlane,
        ApplySequentialWorkPlane,

        ServiceScales,
        ServiceScalesCreate,
        ServiceScalesUpdate,
        ConsultScales,

        /// <summary>
        /// Services here and Service, which starts its own group further down, are two different
        /// members with different values, so a lookup by name has to use the exact spelling.
        /// </summary>
        Services,

        SchoolSchedules,
        SchoolSchedulesCreate,
        SchoolSchedulesUpdate,
        SchoolSchedulesScales,
        SchoolSchedulesReport,

        Exceptions,
        ExceptionsTreatment,

        ChangeSchedules,
        ChangeSchedulesPeriod,

        Holidays,

        ReportScales,
        ReportChanges,
        ReportWeekSchedule,
        ReportMonthSchedule,
        ReportYearSchedule,

        Devices,
        AddDevices,
        SearchAndEditDevices,
        DevicesEmployees,
        DevicesMovements,

        Alerts,
        AlertsCreate,
        AlertsUpdate,
        AlertsDelete,

        Constructions,
        ConstructionsCreate,
        ConstructionsUpdate,
        ConstructionsDelete,
        ConstructionsDevices,
        ReportConstructionsCostCenter,
        ReportConstructionsEmployees,

        Buzzer,
        BuzzerCreate,
        BuzzerUpdate,
        BuzzerDelete,

        Service,
        ServiceCreate,
        ServiceUpdate,
        ServiceDelete,

        TaskManagementProduction,
        TaskManagementDashboard,
        TaskManagement,
        TaskManagementCreate,
        TaskManagementUpdate,
        TaskManagementDelete,
        TaskManagementMachines,
        TaskManagementMachinesCreate,
        TaskManagementMachinesUpdate,
        TaskManagementMachinesDelete,
        TaskManagementProfile,
        TaskManagementDevices,
        TaskManagementExceptions,
        TaskManagementUnit,
        TaskManagementScheduling,
        TaskManagementMovements,

        TaskManagementReportEmployees,
        TaskManagementReportTask,
        TaskManagementReportCode,
        TaskManagementReportTaskDetails,
        TaskManagementReportProduction,
        TaskManagementReportPackageHours,
        TaskManagementReportResume,

        OrdainedSheet,
        Payroll,
        SocialSecurity,
        IRS,

        /// <summary>
        /// This is the longest run of report members; its values continue straight on from IRS, the
        /// member just before it.
        /// </summary>
        ReportWorkDays,
        ReportWorkHours,
        ReportMonthResume,
        ReportMealAllowance,
        ReportExtraHours,
        ReportExtraHoursTyped,
        ReportNightShift,
        ReportExtraHoursSpecial,
        ReportExtraHoursDetails,
        ReportBalances,
        ReportTotalDetails,
        ReportVacations,
        ReportEmployeeFaults,
        ReportAbsencesTypes,
        ReportAllAbsences,
        ReportAbsenteeism,
        ReportAllMovs,
        ReportAccessMoviment,
        ReportWorkResume,
        ReportEfectiveWork,
        ReportSimple,
        ReportWeekWork,
        ReportAbsencesExceptions,
        ReportMovimentsFromDevice,
        ReportAccumulatedPerWeek,
        ReportSystemAudit,

        Parameters,
        PackageHoursConfigurations,
        VacationsConfigurations,
        ImportExport,

        Users,
        Roles,
        Nationalities,
        Cities,
        Countries,
        Departments,
        CostCenter,
        AcademicDegree,
        AptitudeExams,
        Contracts,
        Skills,
        CareerFunctions,
        OperationalRequirements,
        Contingents,
        BreaksTypes,

        TypesAbsences,
        TypesAbsencesCreate,
        TypesAbsencesUpdate,
        TypesAbsencesSend,
        TypeExtraHours,
        Reports,
        AccumulatedPerDevice,

        ReportDeviceCommunications,

        TemperatureDashboard,
        TemperatureReport,
        EmployeesTreatment,
        EmployeesDataAssignment,

        ReportAccumulatedPerZone,
        ReportEmployeeDayResumeWithoutSchedule,
        EmployeesOlderVacationsApprovals,
        ReportVacationsOverall,
        ReportMovimentsDescription,
        MovimentsReasons,
        ShowEmployeeWorkResumeExtraHoursDetails,

        ReportSchedulesMonthWithTotals,
        ReportEmployeeDayResumeFilterByDevices,

        PatrolPoints,
        PatrolEvents,
        PatrolRoute,
        PatrolRouteCreate,
        PatrolRouteUpdate,
        PatrolRouteDelete,
        PatrolSendToDevices,
        PatrolMovements,
        PatrolReportMovements,
        ReportAccumulatedPackageHours,

        Sectors,
        SectorsCreate,
        SectorsUpdate,
        SectorsDelete,

        ReportTaskSector,
        ReportEmployeesSector,
        ReportMachinesSector,
        ReportSectorTime,
        ReportEmployeesByDevice,

        PackageHoursToJustificationByEmployee,

        AddMovementUsb,

        ProofOfLifeDashboard,
        ProofOfLifeReportStatistics,
        ProofOfLifeReport,
        ProofOfLifeReportEmployees,
        ReportEmpRegisterProofOfLife,

        Timesheet,
        ReportTaskEmployee,
        TotalsPerEmployee,
        ReportMonthlyTimeSheet,
        EmployeesCostCenterAllocation,

        ReportSYDALORCustomExcel,

        /// <summary>
        /// ReportAuditLog is the last member and so has the highest value; adding new members after
        /// it leaves every existing value unchanged.
        /// </summary>
        ReportAuditLog
    }
}
