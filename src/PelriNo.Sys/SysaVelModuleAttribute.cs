/*
 * A class-level attribute that holds one ModuleValue, fixed at construction; Enterprise is the
 * enum's only value.
 */
using System;

namespace PelriNo.Sys
{
    public enum ModuleValue
    {
        Enterprise
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SysaVelModuleAttribute : Attribute
    {
        public SysaVelModuleAttribute(ModuleValue value)
        {
            Value = value;
        }

        public ModuleValue Value { get; }
    }
}
