// Stand-in for the runtime's data stores: each one a PostgreSQL connection with an open transaction.
using System.Linq;
using System.Xml.Linq;
using GeneXus.Application;
using GeneXus.Configuration;
using Npgsql;
namespace GeneXus.Data
{
   public interface IGxDataStore
   {
      SmartCacheProvider SmartCacheProvider { get; }
   }

   public class SmartCacheProvider
   {
      /// <summary>No read is cached here, so an updated table has nothing to refresh.</summary>
      public void SetUpdated( string table )
      {
      }
   }

   public class GxDataStore : IGxDataStore
   {
      internal string ConnectionString;
      internal NpgsqlConnection Connection;
      internal NpgsqlTransaction Transaction;

      public SmartCacheProvider SmartCacheProvider { get; } = new SmartCacheProvider();

      internal void Open( string connectionString )
      {
         Close();
         ConnectionString = connectionString;
         Connection = new NpgsqlConnection(connectionString);
         Connection.Open();
         Transaction = Connection.BeginTransaction();
      }

      internal void Commit( )
      {
         Transaction.Commit();
         Transaction = Connection.BeginTransaction();
      }

      /// <summary>Closing rolls back what was not committed.</summary>
      internal void Close( )
      {
         Connection?.Dispose();
      }
   }

   public static class DataStoreUtil
   {
      /// <summary>Gives the context its Default data store, connected as the configuration file says.</summary>
      public static void LoadDataStores( IGxContext context )
      {
         string connection = XDocument.Load(Config.ConfigFileName).Descendants("add")
            .First(add => (string)add.Attribute("key") == "Connection-Default").Attribute("value").Value;
         GxDataStore ds = new GxDataStore();
         ds.Open(connection);
         ((GxContext)context).DataStores["Default"] = ds;
      }
   }
}
