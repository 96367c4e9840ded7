/*
 * Returns the value of a named global parameter from the Parametro table, or "" when no row has
 * that name. execute stores the name, then initialize resets the result and builds a one-cursor
 * provider over the Default data store. executePrivate runs the SELECT and copies the first row's
 * column from the buffer.
 */
using System;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
namespace GeneXus.Programs {
   /// <summary>
   /// A global parameter's value (table Parametro), "" when there is none.
   /// </summary>
   public class prcgetparm : GXProcedure
   {
      public prcgetparm( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( string aP0_ParametroNombre ,
                           out string aP1_ParametroValor )
      {
         this.AV8ParametroNombre = aP0_ParametroNombre;
         initialize();
         executePrivate();
         aP1_ParametroValor=this.AV9ParametroValor;
      }

      void executePrivate( )
      {
         /* Using cursor P00012 */
         pr_default.execute(0, new Object[] {AV8ParametroNombre});
         // Status 101 means no row matched, so the "" from initialize is kept. A NULL value also
         // reads as "", through Convert.ToString in getResults.
         if ( (pr_default.getStatus(0) != 101) )
         {
            AV9ParametroValor = P00012_A6ParametroValor[0];
         }
         pr_default.close(0);
         cleanup();
      }

      public void cleanup( )
      {
         exitApplication();
      }

      public override void initialize( )
      {
         // The result is an instance field, so resetting it here keeps a second execute on the
         // same object from returning the previous name's value.
         AV9ParametroValor = "";
         P00012_A6ParametroValor = new string[] {""} ;
         pr_default = new DataStoreProvider(context, new prcgetparm__default(),
            new Object[][] {
                new Object[] {
               P00012_A6ParametroValor
               }
            }
         );
      }

      private string AV8ParametroNombre ;
      private string AV9ParametroValor ;
      private IDataStoreProvider pr_default ;
      private string[] P00012_A6ParametroValor ;
   }

   public class prcgetparm__default : IDataStoreHelper
   {
      public string getSql( int cursor )
      {
         return "SELECT ParametroValor FROM Parametro WHERE ParametroNombre = $1";
      }

      public void getResults( int cursor, Object[] row, Object[] buf )
      {
         ((string[]) buf[0])[0] = Convert.ToString(row[0]);
      }
   }

}
