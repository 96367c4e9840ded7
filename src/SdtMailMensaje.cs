/*
 * Holds one mail row's columns in properties and inserts them as a new MailMensaje row. Save
 * builds a one-cursor DataStoreProvider around SdtMailMensaje__default, which supplies the INSERT
 * text. Before the values are bound as $1 to $12 in property order, it turns each
 * DateTime.MinValue into null. The insert runs in the Default data store's open transaction, so
 * the row stays uncommitted until the context commits, though later reads on that context already
 * see it.
 */
using System;
using GeneXus.Application;
using GeneXus.Data.NTier;
namespace GeneXus.Programs {
   /// <summary>
   /// The MailMensaje business component: a row of the mail table, which another program sends.
   /// </summary>
   public class SdtMailMensaje
   {
      public SdtMailMensaje( IGxContext context )
      {
         this.context = context;
      }

      /// <summary>
      /// Inserts the row through the context's Default data store, in the transaction that the caller commits.
      /// </summary>
      public void Save( )
      {
         // The one buffer is empty because an INSERT returns no row, so getResults is never
         // reached.
         IDataStoreProvider pr_default = new DataStoreProvider(context, new SdtMailMensaje__default(), new Object[][] {new Object[] {}});
         // The array's order must match the column list in getSql: the third value, for example,
         // goes to MailMensajeFrom through $3. A date left unset stays DateTime.MinValue and is
         // stored as null.
         pr_default.execute(0, new Object[] {gxTpr_Empresaid, gxTpr_Mailmensajeid, gxTpr_Mailmensajefrom, gxTpr_Mailmensajeto, gxTpr_Mailmensajefechahoraenvio, gxTpr_Mailmensajefechahorarecepcion, gxTpr_Mailmensajeentradasalida, gxTpr_Mailmensajeprocesado, gxTpr_Mailmensajesubject, gxTpr_Mailmensajebodyhtml, gxTpr_Mailmensajeuniqueid, gxTpr_Mailmensajeerror});
         pr_default.close(0);
      }

      public long gxTpr_Empresaid { get; set; }
      public long gxTpr_Mailmensajeid { get; set; }
      public string gxTpr_Mailmensajefrom { get; set; } = "";
      public string gxTpr_Mailmensajeto { get; set; } = "";
      public DateTime gxTpr_Mailmensajefechahoraenvio { get; set; }
      public DateTime gxTpr_Mailmensajefechahorarecepcion { get; set; }
      public string gxTpr_Mailmensajeentradasalida { get; set; } = "";
      public short gxTpr_Mailmensajeprocesado { get; set; }
      public string gxTpr_Mailmensajesubject { get; set; } = "";
      public string gxTpr_Mailmensajebodyhtml { get; set; } = "";
      public string gxTpr_Mailmensajeuniqueid { get; set; } = "";
      public string gxTpr_Mailmensajeerror { get; set; } = "";
      private IGxContext context ;
   }

   public class SdtMailMensaje__default : IDataStoreHelper
   {
      public string getSql( int cursor )
      {
         return "INSERT INTO MailMensaje (EmpresaId, MailMensajeId, MailMensajeFrom, MailMensajeTo, MailMensajeFechaHoraEnvio, MailMensajeFechaHoraRecepcion, MailMensajeEntradaSalida, MailMensajeProcesado, MailMensajeSubject, MailMensajeBodyHtml, MailMensajeUniqueId, MailMensajeError) VALUES ($1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12)";
      }

      public Object[] getParameters( int cursor, Object[] parms )
      {
         // An empty date (DateTime.MinValue) is stored as null.
         return Array.ConvertAll(parms, parm => DateTime.MinValue.Equals(parm) ? null : parm);
      }

      public void getResults( int cursor, Object[] row, Object[] buf )
      {
      }
   }

}
