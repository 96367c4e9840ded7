/*
 * Computes a company's next MailMensajeId as one above the highest id it has. It runs a MAX query
 * on the Default data store inside the caller's open transaction, so rows saved earlier in that
 * transaction count. execute stores the company, initialize builds the provider with a one-element
 * buffer, and executePrivate reads the aggregate and adds 1.
 */
using System;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
namespace GeneXus.Programs {
   /// <summary>
   /// The company's next MailMensajeId: the highest so far plus 1, and 1 for its first. It reads through
   /// the caller's data store, so the rows that the caller saved count.
   /// </summary>
   public class prcgetnextmailmensajeid : GXProcedure
   {
      public prcgetnextmailmensajeid( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( long aP0_EmpresaId ,
                           out long aP1_MailMensajeId )
      {
         this.AV8EmpresaId = aP0_EmpresaId;
         initialize();
         executePrivate();
         aP1_MailMensajeId=this.AV9MailMensajeId;
      }

      void executePrivate( )
      {
         /* Using cursor P00032 */
         pr_default.execute(0, new Object[] {AV8EmpresaId});
         // An aggregate always returns one row, so no status check is needed. COALESCE turns a
         // company with no mails into 0, which gives 1, and a highest id of 7 gives 8.
         AV9MailMensajeId = P00032_A8MailMensajeId[0] + 1;
         pr_default.close(0);
         cleanup();
      }

      public void cleanup( )
      {
         exitApplication();
      }

      public override void initialize( )
      {
         P00032_A8MailMensajeId = new long[1] ;
         pr_default = new DataStoreProvider(context, new prcgetnextmailmensajeid__default(),
            new Object[][] {
                new Object[] {
               P00032_A8MailMensajeId
               }
            }
         );
      }

      private long AV8EmpresaId ;
      private long AV9MailMensajeId ;
      private IDataStoreProvider pr_default ;
      private long[] P00032_A8MailMensajeId ;
   }

   public class prcgetnextmailmensajeid__default : IDataStoreHelper
   {
      public string getSql( int cursor )
      {
         return "SELECT COALESCE(MAX(MailMensajeId), 0) FROM MailMensaje WHERE EmpresaId = $1";
      }

      public void getResults( int cursor, Object[] row, Object[] buf )
      {
         ((long[]) buf[0])[0] = (long)row[0];
      }
   }

}
