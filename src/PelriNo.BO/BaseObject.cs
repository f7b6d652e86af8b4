/*
 * An abstract persistent base that gives every derived class a Guid key named Id.
 */
using System;
using DevExpress.Xpo;

namespace PelriNo.BO
{
    public abstract class BaseObject : XPBaseObject
    {
        protected BaseObject(Session session) : base(session)
        {
        }

        [Key]
        public Guid Id
        {
            get { return GetPropertyValue<Guid>(nameof(Id)); }
            set { SetPropertyValue(nameof(Id), value); }
        }

        /// <summary>
        /// XPO calls this for newly created objects and not for ones loaded from the database, so
        /// stored keys are kept and only new objects get a fresh Guid.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Id = Guid.NewGuid();
        }
    }
}
