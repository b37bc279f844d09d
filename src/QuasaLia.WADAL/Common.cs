/*
 * Looks up a city's province and city names, joined by a space, by city ID.
 */
using System;

namespace QuasaLia.WADAL.Common
{
    public class Location
    {
        public String GetLocationByCityID(String CityID)
        {
            return DbHelper.Query("select Province || ' ' || City from Location where CityID = @p0", CityID).Tables[0].Rows[0][0].ToString();
        }
    }
}
