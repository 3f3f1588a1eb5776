// Stand-in for MiniJSON: JSON text to and from Dictionary<string, object>, List<object>, string, long, double, bool and null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// Returns null for null or malformed text.
		/// </summary>
		public static object Deserialize( string json )
		{
			if( json == null )
				return null;
			int pos = 0;
			try
			{
				var value = parseValue( json, ref pos );
				skipSpace( json, ref pos );
				return pos == json.Length ? value : null;
			}
			catch( Exception e ) when( e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException )
			{
				return null;
			}
		}

		static void skipSpace( string s, ref int pos )
		{
			while( pos < s.Length && char.IsWhiteSpace( s[pos] ) )
				pos++;
		}

		static void expect( string s, ref int pos, char c )
		{
			skipSpace( s, ref pos );
			if( s[pos++] != c )
				throw new FormatException();
		}

		static object parseValue( string s, ref int pos )
		{
			skipSpace( s, ref pos );
			char c = s[pos];
			if( c == '{' )
			{
				var obj = new Dictionary<string, object>();
				pos++;
				skipSpace( s, ref pos );
				if( s[pos] == '}' ) { pos++; return obj; }
				do
				{
					skipSpace( s, ref pos );
					if( s[pos] != '"' )
						throw new FormatException();
					var key = parseString( s, ref pos );
					expect( s, ref pos, ':' );
					obj[key] = parseValue( s, ref pos );
					skipSpace( s, ref pos );
				} while( s[pos++] == ',' );
				if( s[pos - 1] != '}' )
					throw new FormatException();
				return obj;
			}
			if( c == '[' )
			{
				var list = new List<object>();
				pos++;
				skipSpace( s, ref pos );
				if( s[pos] == ']' ) { pos++; return list; }
				do
				{
					list.Add( parseValue( s, ref pos ) );
					skipSpace( s, ref pos );
				} while( s[pos++] == ',' );
				if( s[pos - 1] != ']' )
					throw new FormatException();
				return list;
			}
			if( c == '"' )
				return parseString( s, ref pos );
			foreach( var word in new[] { "true", "false", "null" } )
			{
				if( string.CompareOrdinal( s, pos, word, 0, word.Length ) == 0 )
				{
					pos += word.Length;
					return word == "null" ? null : (object)( word == "true" );
				}
			}
			int start = pos;
			while( pos < s.Length && "+-0123456789.eE".IndexOf( s[pos] ) >= 0 )
				pos++;
			var number = s.Substring( start, pos - start );
			long whole;
			if( long.TryParse( number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole ) )
				return whole;
			return double.Parse( number, NumberStyles.Float, CultureInfo.InvariantCulture );
		}

		static string parseString( string s, ref int pos )
		{
			var sb = new StringBuilder();
			pos++;
			while( s[pos] != '"' )
			{
				char c = s[pos++];
				if( c != '\\' )
				{
					sb.Append( c );
					continue;
				}
				c = s[pos++];
				switch( c )
				{
					case 'b': sb.Append( '\b' ); break;
					case 'f': sb.Append( '\f' ); break;
					case 'n': sb.Append( '\n' ); break;
					case 'r': sb.Append( '\r' ); break;
					case 't': sb.Append( '\t' ); break;
					case 'u': sb.Append( (char)int.Parse( s.Substring( pos, 4 ), NumberStyles.HexNumber ) ); pos += 4; break;
					default: sb.Append( c ); break;
				}
			}
			pos++;
			return sb.ToString();
		}

		/// <summary>
		/// Dictionaries become objects, other collections arrays; values of other types are written as strings.
		/// </summary>
		public static string Serialize( object obj )
		{
			var sb = new StringBuilder();
			serializeValue( obj, sb );
			return sb.ToString();
		}

		static void serializeValue( object value, StringBuilder sb )
		{
			if( value == null )
				sb.Append( "null" );
			else if( value is bool )
				sb.Append( (bool)value ? "true" : "false" );
			else if( value is string || value is char )
				serializeString( value.ToString(), sb );
			else if( value is IDictionary )
			{
				var dict = (IDictionary)value;
				sb.Append( '{' );
				bool first = true;
				foreach( DictionaryEntry entry in dict )
				{
					if( !first )
						sb.Append( ',' );
					serializeString( entry.Key.ToString(), sb );
					sb.Append( ':' );
					serializeValue( entry.Value, sb );
					first = false;
				}
				sb.Append( '}' );
			}
			else if( value is IEnumerable )
			{
				sb.Append( '[' );
				bool first = true;
				foreach( var item in (IEnumerable)value )
				{
					if( !first )
						sb.Append( ',' );
					serializeValue( item, sb );
					first = false;
				}
				sb.Append( ']' );
			}
			else if( value is float || value is double || value is decimal )
				sb.Append( Convert.ToDouble( value ).ToString( "R", CultureInfo.InvariantCulture ) );
			else if( value is IConvertible && value.GetType().IsPrimitive )
				sb.Append( Convert.ToString( value, CultureInfo.InvariantCulture ) );
			else
				serializeString( value.ToString(), sb );
		}

		static void serializeString( string str, StringBuilder sb )
		{
			sb.Append( '"' );
			foreach( char c in str )
			{
				switch( c )
				{
					case '"': sb.Append( "\\\"" ); break;
					case '\\': sb.Append( "\\\\" ); break;
					case '\b': sb.Append( "\\b" ); break;
					case '\f': sb.Append( "\\f" ); break;
					case '\n': sb.Append( "\\n" ); break;
					case '\r': sb.Append( "\\r" ); break;
					case '\t': sb.Append( "\\t" ); break;
					default:
						if( c < ' ' )
							sb.Append( "\\u" ).Append( ( (int)c ).ToString( "x4" ) );
						else
							sb.Append( c );
						break;
				}
			}
			sb.Append( '"' );
		}
	}
}
