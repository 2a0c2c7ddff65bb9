/*
 * Fetches one document's name, contents and type from a separate legacy database with Dapper,
 * using the legacyEntities connection string and a query that configuration can replace.
 */
using System.Data;
using System.Data.SqlClient;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Services;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;
using Dapper;

namespace ContractManager.Services.Services
{
    public class LegacyDocumentService : ILegacyDocumentService
    {
        private readonly string _connectionString = AppConfig.GetConnectionString("legacyEntities");
        /// <summary>
        /// Throws RuleViolation when the connection string is missing or no row matches oldId.
        /// </summary>
        public DocumentModel Get(int oldId)
        {
            if (_connectionString == null)
            {
                throw new RuleViolation("LegacyEntities Connection string not exist ");
            }
            using (IDbConnection connection = new SqlConnection(_connectionString))
            {
                connection.Open();
                // The configured query is a format string whose {0} receives oldId; without it the
                // built-in query is used. Columns map onto DocumentModel properties by name.
                string query = string.Format(AppConfig.Get("LegacyDocuments.FetchQuery") ?? "select Name,data,DocType from documents where oldId={0}",oldId);
                var document= connection.QuerySingleOrDefault<DocumentModel>(query);
                connection.Close();
                if (document == null)
                {
                    throw new RuleViolation("Document not found");
                }
                return document;
            }         
        }
    }
}
