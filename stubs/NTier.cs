// Stand-in for the runtime's cursors: a program's SQL, run on its context's Default data store.
using System;
using System.Collections.Generic;
using GeneXus.Application;
using Npgsql;
namespace GeneXus.Data.NTier
{
   /// <summary>A program's cursors: each one's SQL, the values it binds ($1, $2…), and a row read into its buffers.</summary>
   public interface IDataStoreHelper
   {
      string getSql( int cursor );

      Object[] getParameters( int cursor, Object[] parms ) => parms;

      void getResults( int cursor, Object[] row, Object[] buf );
   }

   public interface IDataStoreProvider
   {
      void execute( int cursor );
      void execute( int cursor, Object[] parms );
      short getStatus( int cursor );
      void readNext( int cursor );
      void close( int cursor );
   }

   /// <summary>
   /// PostgreSQL serves one open reader per connection, so a cursor reads all its rows when it is executed,
   /// and the connection is free for the next cursor while this one is still open.
   /// </summary>
   public class DataStoreProvider : IDataStoreProvider
   {
      readonly IGxContext context;
      readonly IDataStoreHelper helper;
      readonly Object[][] buffers;
      readonly List<Object[]>[] rows;
      readonly int[] position;

      public DataStoreProvider( IGxContext context, IDataStoreHelper helper, Object[][] buffers )
      {
         this.context = context;
         this.helper = helper;
         this.buffers = buffers;
         rows = new List<Object[]>[buffers.Length];
         position = new int[buffers.Length];
      }

      public void execute( int cursor )
      {
         execute(cursor, new Object[0]);
      }

      public void execute( int cursor, Object[] parms )
      {
         GxDataStore ds = (GxDataStore)context.GetDataStore("Default");
         using NpgsqlCommand cmd = new NpgsqlCommand(helper.getSql(cursor), ds.Connection, ds.Transaction);
         foreach (Object value in helper.getParameters(cursor, parms))
            cmd.Parameters.Add(new NpgsqlParameter { Value = value ?? DBNull.Value });
         rows[cursor] = new List<Object[]>();
         using (NpgsqlDataReader reader = cmd.ExecuteReader())
            while (reader.Read())
            {
               Object[] row = new Object[reader.FieldCount];
               reader.GetValues(row);
               rows[cursor].Add(row);
            }
         position[cursor] = -1;
         readNext(cursor);
      }

      /// <summary>101 once no row is left.</summary>
      public short getStatus( int cursor )
      {
         return (short)(position[cursor] < rows[cursor].Count ? 0 : 101);
      }

      public void readNext( int cursor )
      {
         position[cursor]++;
         if (getStatus(cursor) == 0)
            helper.getResults(cursor, rows[cursor][position[cursor]], buffers[cursor]);
      }

      public void close( int cursor )
      {
         rows[cursor].Clear();
      }
   }
}
