// Stand-in for the runtime's utilities: collections, text, numbers, dates and the event log.
using System;
using System.Collections;
using System.Globalization;
using GeneXus.Application;
namespace GeneXus.Utils
{
   public interface IGxCollection
   {
      int Count { get; }
      void Add( Object item, int index );
      Object Item( int index );
   }

   /// <summary>A list counted from 1.</summary>
   public class GxSimpleCollection : ArrayList, IGxCollection
   {
      /// <summary>Index 0 appends.</summary>
      public void Add( Object item, int index )
      {
         Insert(index == 0 ? Count : index - 1, item);
      }

      public Object Item( int index )
      {
         return this[index - 1];
      }
   }

   [AttributeUsage(AttributeTargets.Field)]
   public class ObjectCollectionAttribute : Attribute
   {
      public Type ItemType;
   }

   public static class StringUtil
   {
      public static string Trim( string text )
      {
         return text.Trim();
      }

      /// <summary>The number with that many decimals, right-aligned in length characters.</summary>
      public static string Str( decimal value, int length, int decimals )
      {
         return value.ToString("F" + decimals, CultureInfo.InvariantCulture).PadLeft(length);
      }

      public static string NewLine( )
      {
         return Environment.NewLine;
      }

      public static int StrCmp( string a, string b )
      {
         return string.CompareOrdinal(a, b);
      }
   }

   public static class NumberUtil
   {
      /// <summary>The number in the text, or 0 for an empty or non-numeric text.</summary>
      public static decimal Val( string text, string decimalSeparator )
      {
         decimal.TryParse(text, NumberStyles.Number, new NumberFormatInfo { NumberDecimalSeparator = decimalSeparator }, out decimal value);
         return value;
      }
   }

   public static class DateTimeUtil
   {
      /// <summary>Today as a plain date, with no time zone.</summary>
      public static DateTime Today( IGxContext context )
      {
         return DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);
      }
   }

   public static class GXUtil
   {
      /// <summary>The event log of this machine is its standard error.</summary>
      public static void SaveToEventLog( string source, Exception e )
      {
         Console.Error.WriteLine(source + ": " + e);
      }
   }
}
