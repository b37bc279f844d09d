/*
 * Loads the page-maintenance record for a code, or null when no row has that code.
 */
using System;
using M = QuasaLia.WAModel.Management;

namespace QuasaLia.WADAL.Management
{
    public class PageMaintenance
    {
        public M.PageMaintenance GetModel(String Code)
        {
            return DbHelper.GetModel<M.PageMaintenance>("select * from PageMaintenance where Code = @p0", Code);
        }
    }
}
