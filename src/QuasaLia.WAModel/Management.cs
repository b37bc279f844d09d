/*
 * Holds a maintained page's content, filled from its Content column.
 */
using System;

namespace QuasaLia.WAModel.Management
{
    public class PageMaintenance
    {
        public String Content { get; set; }
    }
}
