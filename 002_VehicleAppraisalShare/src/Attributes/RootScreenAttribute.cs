/*
 * A data-free marker used at most once per class; a class either carries it or not.
 */
using System;

namespace VehicleAppraisal.Share.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class RootScreenAttribute : Attribute
    {
        public RootScreenAttribute()
        {
        }
    }
}
