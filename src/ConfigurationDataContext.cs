/*
 * Reads a single setting for an application and name by running a stored procedure through an
 * Entity Framework context whose database initialization is turned off.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace TransGuidDecoderApp
{
    internal class ConfigurationDataContext : DbContext
    {
        internal ConfigurationDataContext()
        {
            // Passing null turns off Entity Framework database initialization, so this context
            // never tries to create or change the schema.
            Database.SetInitializer<ConfigurationDataContext>(null);
        }
		
		public async Task<string> GetConfigurationSetting(string applicationName, string name)
        {
            SqlParameter param1 = new SqlParameter("@app", applicationName);
            SqlParameter param2 = new SqlParameter("@name", name);

            List<string> item = await Database.SqlQuery<string>("EXECUTE [dbo].[GetSettingByAppAndName] @app, @name", param1, param2).ToListAsync();
            // Any row count other than exactly one throws, and that includes zero rows.
            if (item.Count() != 1)
            {
                throw new Exception("More than one setting.");
            }
            return item.FirstOrDefault();
        }
    }
}
