/*
 * Class-level attribute naming the data set a record type belongs to, its view mode, and whether
 * an automatic grid is enabled; all three are fixed by the constructor.
 */
using System;
using System.Windows;

using CS2JS;

namespace Common
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class DataSetDescriptorAttribute : Attribute
    {
        public String DataSetName { get; private set; }

        public bool EnableAutoGrid { get; private set; }

        public String ViewMode { get; private set; }

        public DataSetDescriptorAttribute(
            [GeneratorIgnore]string datasetname = null
            , String viewmode = null
            , bool enableautogrid = false
            )
        {
            this.DataSetName = datasetname;
            this.EnableAutoGrid = enableautogrid;
            this.ViewMode = viewmode;
        }
    }
}
