/*
 * Looks up one company's value for a named parameter and returns "" when no EmpresaParametro row
 * matches. execute stores the inputs, then initialize resets the result and builds a one-cursor
 * provider whose buffer receives the column. executePrivate then runs the SELECT on the context's
 * Default data store and copies the value from the first row. IsMain is false, so the caller's
 * context and its connections are left as they were.
 */
using System;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
namespace GeneXus.Programs {
   /// <summary>
   /// A company's parameter value (table EmpresaParametro), "" when there is none.
   /// </summary>
   public class prcgetempresaparm : GXProcedure
   {
      public prcgetempresaparm( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( long aP0_EmpresaId ,
                           string aP1_ParametroNombre ,
                           out string aP2_EmpresaParametroValor )
      {
         this.AV8EmpresaId = aP0_EmpresaId;
         this.AV9ParametroNombre = aP1_ParametroNombre;
         initialize();
         executePrivate();
         aP2_EmpresaParametroValor=this.AV10EmpresaParametroValor;
      }

      void executePrivate( )
      {
         /* Using cursor P00022 */
         pr_default.execute(0, new Object[] {AV8EmpresaId, AV9ParametroNombre});
         // Status 101 means the query returned no row, and the result then keeps the "" that
         // initialize set. When several rows match, only the first row read is used.
         if ( (pr_default.getStatus(0) != 101) )
         {
            AV10EmpresaParametroValor = P00022_A7EmpresaParametroValor[0];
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
         AV10EmpresaParametroValor = "";
         P00022_A7EmpresaParametroValor = new string[] {""} ;
         pr_default = new DataStoreProvider(context, new prcgetempresaparm__default(),
            new Object[][] {
                new Object[] {
               P00022_A7EmpresaParametroValor
               }
            }
         );
      }

      private long AV8EmpresaId ;
      private string AV9ParametroNombre ;
      private string AV10EmpresaParametroValor ;
      private IDataStoreProvider pr_default ;
      private string[] P00022_A7EmpresaParametroValor ;
   }

   public class prcgetempresaparm__default : IDataStoreHelper
   {
      public string getSql( int cursor )
      {
         return "SELECT EmpresaParametroValor FROM EmpresaParametro WHERE EmpresaId = $1 AND ParametroNombre = $2";
      }

      /// <summary>
      /// Convert.ToString gives "" for a NULL column, because DBNull converts to an empty string.
      /// </summary>
      public void getResults( int cursor, Object[] row, Object[] buf )
      {
         ((string[]) buf[0])[0] = Convert.ToString(row[0]);
      }
   }

}
