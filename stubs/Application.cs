// Stand-in for the runtime's application context: the data stores that a program runs on.
using System.Collections.Generic;
using GeneXus.Data;
namespace GeneXus.Application
{
   public interface IGxContext
   {
      int Gx_err { get; set; }
      IGxDataStore GetDataStore( string name );
      void SetDefaultTheme( string name );
      void SetSubmitInitialConfig( IGxContext context );
      void CommitDataStores( string name );
      void CloseConnections( );
   }

   public class GxContext : IGxContext
   {
      internal readonly Dictionary<string, GxDataStore> DataStores = new Dictionary<string, GxDataStore>();

      public int Gx_err { get; set; }

      public IGxDataStore GetDataStore( string name )
      {
         return DataStores[name];
      }

      /// <summary>A command-line program shows no pages, so no theme applies.</summary>
      public void SetDefaultTheme( string name )
      {
      }

      /// <summary>Connects each data store where the caller's is connected.</summary>
      public void SetSubmitInitialConfig( IGxContext context )
      {
         foreach (KeyValuePair<string, GxDataStore> ds in ((GxContext)context).DataStores)
            DataStores[ds.Key].Open(ds.Value.ConnectionString);
      }

      /// <summary>Commits the work of every data store; the name is the committing program's.</summary>
      public void CommitDataStores( string name )
      {
         foreach (GxDataStore ds in DataStores.Values)
            ds.Commit();
      }

      public void CloseConnections( )
      {
         foreach (GxDataStore ds in DataStores.Values)
            ds.Close();
      }
   }
}
