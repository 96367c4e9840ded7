// Stand-in for the runtime's procedure base class: the context that a program runs on.
using GeneXus.Application;
namespace GeneXus.Procedure
{
   public abstract class GXProcedure
   {
      protected IGxContext context;
      /// <summary>True when the program made its own context, and so closes its connections.</summary>
      protected bool IsMain;

      public abstract void initialize( );

      /// <summary>A command-line program ends when Main returns, so nothing is left to do here.</summary>
      protected void exitApplication( )
      {
      }
   }
}
