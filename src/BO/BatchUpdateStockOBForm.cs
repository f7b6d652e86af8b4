/*
 * Empty domain component marked for the Enterprise module, with no properties or behaviour.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;
using PelriNo.Sys;

namespace PelriNo.Stock.Win.BO
{
    [DomainComponent]
    [SysaVelModule(ModuleValue.Enterprise)]
    public class BatchUpdateStockOBForm
    {
    }
}
