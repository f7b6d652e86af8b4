/*
 * Registers SerialNoPropertyEditor with XAF through GetRegularTypes, so properties tagged with its
 * alias can resolve to it.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp;

namespace BS.SerialNumber.Win
{
    public class SerialNumberWinModule : ModuleBase
    {
        protected override IEnumerable<Type> GetRegularTypes()
        {
            return new[] { typeof(SerialNoPropertyEditor) };
        }
    }
}
