/*
 * Runs parameterized PostgreSQL statements against the QuasaLia connection string and maps a
 * query's first row onto a model by property name. Every public method builds its command through
 * Command, so SQL text refers to its arguments as @p0, @p1 and so on, in argument order.
 */
using System;
using System.Configuration;
using System.Data;
using System.Reflection;
using Npgsql;

namespace QuasaLia.WADAL
{
    public static class DbHelper
    {
        private static NpgsqlCommand Command(String sql, object[] args)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, new NpgsqlConnection(ConfigurationManager.ConnectionStrings["QuasaLia"].ConnectionString));
            for (int i = 0; i < args.Length; i++)
            {
                // A null argument becomes DBNull so that it binds as SQL NULL.
                cmd.Parameters.AddWithValue("p" + i, args[i] ?? DBNull.Value);
            }
            return cmd;
        }

        public static void Execute(String sql, params object[] args)
        {
            NpgsqlCommand cmd = Command(sql, args);
            // Disposing the connection closes it even if the statement throws.
            using (cmd.Connection)
            {
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
            }
        }

        public static DataSet Query(String sql, params object[] args)
        {
            DataSet ds = new DataSet();
            new NpgsqlDataAdapter(Command(sql, args)).Fill(ds);
            return ds;
        }

        public static T GetModel<T>(String sql, params object[] args) where T : class, new()
        {
            DataTable dt = Query(sql, args).Tables[0];
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            T model = new T();
            foreach (PropertyInfo p in typeof(T).GetProperties())
            {
                // Properties that have no matching column, or whose column holds NULL, keep their
                // defaults.
                if (dt.Columns.Contains(p.Name) && dt.Rows[0][p.Name] != DBNull.Value)
                {
                    p.SetValue(model, dt.Rows[0][p.Name]);
                }
            }
            return model;
        }
    }
}
