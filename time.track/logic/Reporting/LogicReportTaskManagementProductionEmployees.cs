/*
 * Loads task-management production rows for a list of employees and a date range. For rows whose
 * index or package-hours value reads "-1", or for every row when recalc is set, it recomputes the
 * production index through pLogic.Core, derives package hours from it, and writes both back to the
 * database and into the row. Each row then gets an accumulated figure for its employee and end
 * date, and the table is returned with that added column.
 */
using System;
using System.Data;
using time.track.logic.Dtos;
using time.track.utils.Shared;
using SharedUtils = time.track.utils.Utilities;

namespace time.track.logic.Reporting
{
    public class logicReportTaskManagementProductionEmployees
    {
        public static DataTable ConsultData(Logic pLogic, string idEmployeeslist, DateTime searchStart, DateTime searchStop, bool recalc)
        {
            DataTable dtev = null;
            try
            {
                dtev = pLogic.DbMethods.getTaskManagementProductionByDateAndIdEmployees(searchStart, searchStop, idEmployeeslist);
                dtev.Columns.Add("accumulated", typeof(float));
                if (dtev != null)
                {
                    for (int a = 0; a < dtev.Rows.Count; a++)
                    {
                        // Because | binds tighter than &&, this test reads as (any "-1" check, or
                        // recalc) and a production id that is not the empty Guid, so rows carrying
                        // the empty Guid are never recalculated.
                        if ((dtev.Rows[a]["indexProduction"].ToString() == "-1" || dtev.Rows[a]["packageHours"].ToString() == "-1" 
                            || dtev.Rows[a]["accumulated"].ToString() == "-1") | recalc && dtev.Rows[a]["idTaskManagementProduction"].ToString() != Guid.Empty.ToString())
                        {
                            double dIndexProduction = pLogic.Core.RecalcTaskManagementProduction(dtev.Rows[a]["idEmployees"].ToString(),
                                                                Convert.ToDateTime(dtev.Rows[a]["startDate"]), dtev.Rows[a]["idTaskManagement"].ToString(),
                                                                Convert.ToInt32(dtev.Rows[a]["taskManagementIndexType"]), SharedUtils.GetDouble(dtev.Rows[a]["taskManagementIndexValue"], 0));

                            double dpackageHours = 0;
                            // Package hours stay 0 unless the row counts toward package hours and
                            // average is above zero, which also rules out dividing by zero below.
                            if (Convert.ToBoolean(dtev.Rows[a]["countToPackageHours"]) && SharedUtils.GetDouble(dtev.Rows[a]["average"], 0) > 0)
                            {
                                // The formula is (average × minutes − index × minutes) / average,
                                // rounded to 2 places; for example, average 10, 60 minutes and
                                // index 8 give (600 − 480) / 10 = 12.
                                dpackageHours = Math.Round(
                                    (SharedUtils.GetDouble(dtev.Rows[a]["average"], 0) * Convert.ToInt32(dtev.Rows[a]["numberMinutes"])
                                    - dIndexProduction * Convert.ToInt32(dtev.Rows[a]["numberMinutes"]))
                                    / SharedUtils.GetDouble(dtev.Rows[a]["average"], 0), 2);
                            }
                            pLogic.DbMethods.changeTaskManagementProduction(
                                                    dtev.Rows[a]["idTaskManagementProduction"].ToString(),
                                                    dIndexProduction, dpackageHours);
                            dtev.Rows[a]["indexProduction"] = dIndexProduction;
                            dtev.Rows[a]["packageHours"] = dpackageHours;
                        }

                        // The accumulated value is fetched for every row, recalculated or not,
                        // with one database call per row keyed by end date and employee.
                        dtev.Rows[a]["accumulated"] = pLogic.DbMethods.getTaskManagementProductionAccumulatedByDateAndIdEmployees(Convert.ToDateTime(dtev.Rows[a]["endDate"]), dtev.Rows[a]["idEmployees"].ToString());
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and handed on to the caller, as rows before it may already
                // be written back.
                Log.Error("", ex);
                throw;
            }
            return dtev;
        }
    }
}
