// Stand-in for the FastJSON library, which no registry here serves: parse<T> hands on to JavaScriptSerializer.
using System;
using System.Web.Script.Serialization;

namespace FastJSON
{
    public static class JSON
    {
        public static T parse<T>(String json)
        {
            return new JavaScriptSerializer().Deserialize<T>(json);
        }
    }
}
