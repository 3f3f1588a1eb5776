// Stand-in for MiniJSON: JSON text to Dictionary<string, object>, List<object>, string, long, double, bool and null.
using System;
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
	}
}
