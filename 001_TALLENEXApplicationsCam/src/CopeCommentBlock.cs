/*
 * Converts cope cut settings to and from a block of text lines bracketed by begin and end tokens.
 * One constructor builds a line for each side and pattern of a Cope; the other scans header
 * comment strings for a begin token, reads the block version, and parses each following line until
 * the matching end token. Each line joins a side name, a pattern ID and name=value pairs with
 * pipes. A block is valid only while every line in it is valid. CommentLineStrings turns the lines
 * back into text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace TALLENEX.Applications.Cam
{
	// Eg Of comment block String:
	// &STRUMIS_BEGIN_CUTS0*****************************************************************************
	// &LeftFront|$Cope_CapTop$|TopFlangeWidth=96.2000|GreatestBoltDistanceX=31.0000|GreatestBoltDistanceY=51.0000|NumBoltsX=2|NumBoltsY=3|EdgeToBoltD iameter=41.0000|MinEdgeToBoltDiameter=16.0000|CopeEdgeToTopFlange=32.2500|CopeEdgeToLocation=5.7500|ExtraCopeToTopFlange=0.0000|CopeEdgeToLocation=5.7500|StraightCopeLength=154.7000|
	// &RightFront|$Cope_CapTop$|TopFlangeWidth=96.2000|GreatestBoltDistanceX=31.0000|GreatestBoltDistanceY=51.0000|NumBoltsX=2|NumBoltsY=3|EdgeToBoltD iameter=41.0000|MinEdgeToBoltDiameter=16.0000|CopeEdgeToTopFlange=32.2500|CopeEdgeToLocation=5.7500|ExtraCopeToTopFlange=0.0000|CopeEdgeToLocation=5.7500|StraightCopeLength=154.7000|
	// &STRUMIS_END_CUTS*******************************************************************************


	public class CopeCommentBlock
	{
		/// <summary>
		/// Version 0 visits only the left and right sides; any other version visits all sides.
		/// Patterns flagged ReadOnly produce no line. A cope that yields no lines leaves the block
		/// valid.
		/// </summary>
		public CopeCommentBlock( int version, Cope cope )
		{
			mValid = true;
			mVersion = version;
			mParsedCommentLines = new List< CopeCommentLine >();

			var lSides = mVersion == 0 ? Cope.LeftRightSides : Cope.AllSides;
			foreach( var lSide in lSides )
			{
				var lSideParams = cope.GetSideParameters( lSide );
				foreach( var lParam in lSideParams.CopeParameters )
				{
					if( !(lParam.Pattern.HasFlag( CopePattern.Flags.ReadOnly )) )
					{
						var lCopeVars = new List< Tuple< string, double > >();

						foreach( var lVar in lParam.Variables.Values )
						{
							lCopeVars.Add( new Tuple< string, double >( lVar.Name, lVar.Value ) );
						}

						var lCommentLine = new CopeCommentLine( mVersion, lSide, lParam.Pattern.ID, lCopeVars );
						// The flag is combined with AND, so a single invalid line marks the whole
						// block invalid.
						mValid &= lCommentLine.Valid;
						mParsedCommentLines.Add( lCommentLine );
					}
				}
			}
		}

		/// <summary>
		/// Lines before the begin token are ignored. If no begin token is found, mValid keeps its
		/// default of false and mVersion keeps ms_CurrentVersion. Without an end token, every
		/// remaining line is parsed.
		/// </summary>
		public CopeCommentBlock( List< string > headerComments )
		{
			mParsedCommentLines = new List< CopeCommentLine >();

			if( headerComments != null )
			{
				bool lFoundStart = false;
				foreach( var jComment in headerComments )
				{
					if( !lFoundStart )
					{
						// The unversioned token is tested first. A versioned begin line does not
						// contain it ("CUT_TYPES", not "CUTS"), so it reaches the second test.
						if( jComment.Contains( ms_BeginTokenPreVersionNumbers ) )
						{
							mVersion = 0;
							lFoundStart = true;
							mValid = true;
						}
						else if( jComment.Contains( ms_BeginToken ) )
						{
							// An unreadable version returns -1. In that case the start is not
							// marked, and the search goes on to later lines.
							mVersion = ParseBeginLineToReadVersionNumber( jComment );
							if( mVersion != -1 )
							{
								lFoundStart = true;
								mValid = true;
							}
						}
					}
					else
					{
						// Only the end token for the block's own version stops the loop. Every
						// other line is parsed with the block's version.
						if( mVersion == 0 && jComment.Contains( ms_EndTokenPreVersionNumbers ) )
						{
							break;
						}
						else if( mVersion == 1 && jComment.Contains( ms_EndToken ) )
						{
							break;
						}
						else
						{
							var lCommentLine = new CopeCommentLine( mVersion, jComment );
							mParsedCommentLines.Add( lCommentLine );
							mValid &= lCommentLine.Valid;
						}
					}
				}
			}
		}

		internal bool Valid { get { return mValid; } }
		internal int Version { get { return mVersion; } }

		internal List< CopeCommentLine > ParsedCommentLines { get { return mParsedCommentLines; } }
		/// <summary>
		/// The unversioned begin and end tokens are written whatever mVersion holds. Each line is
		/// rendered through ToCommentString.
		/// </summary>
		internal List< string > CommentLineStrings
		{
			get
			{
				var lCommentStrings = new List< string >();
				lCommentStrings.Add( ms_BeginTokenPreVersionNumbers + "***************************************************" );

				foreach( var lCommentLine in mParsedCommentLines )
				{
					lCommentStrings.Add( lCommentLine.ToCommentString() );
				}

				lCommentStrings.Add( ms_EndTokenPreVersionNumbers + "****************************************************" );
				return lCommentStrings;
			}
		}

		/// <summary>
		/// Returns -1 if the token is missing, if no "V" follows it, if "V" is the last character,
		/// or if no digit follows "V". Example: the tail " V12**" gives "12**" after the V. The
		/// prefix "1" parses to 1 and "12" parses to 12, but "12*" fails, so the result is 12.
		/// </summary>
		private int ParseBeginLineToReadVersionNumber( string line )
		{
			int lVersionNumber = -1;

			// The search uses the versioned token, so the text after it holds the version marker.
			int lStartIndex = line.IndexOf( ms_BeginToken );
			if( lStartIndex >= 0 )
			{
				string lFutureString = line.Substring( lStartIndex + ms_BeginToken.Length );
				int lVersionIndex = lFutureString.IndexOf( "V" );
				if( lVersionIndex >= 0 && (lVersionIndex + 1 < lFutureString.Length) )
				{
					lFutureString = lFutureString.Substring( lVersionIndex + 1 );

					int lDigitStart = 0;
					// The loop stops at the first prefix that fails to parse, so the last value
					// kept is the longest run of leading digits.
					for( int lLength = 1, lParsed = -1; lDigitStart + lLength <= lFutureString.Length && int.TryParse( lFutureString.Substring( lDigitStart, lLength ), out lParsed ); lLength++ )
					{
						lVersionNumber = lParsed;
					}
				}
			}
			return lVersionNumber;
		}

		bool mValid;
		List< CopeCommentLine > mParsedCommentLines;

		/// <summary>
		/// This is the version reported when the header-comment constructor finds no begin line.
		/// </summary>
		int mVersion = ms_CurrentVersion;
		public static int ms_CurrentVersion = 0;

		private static string ms_BeginTokenPreVersionNumbers = "STRUMIS_BEGIN_CUTS";
		private static string ms_EndTokenPreVersionNumbers = "STRUMIS_END_CUTS";

		private static string ms_BeginToken = "STRUMIS_BEGIN_CUT_TYPES";
		private static string ms_EndToken = "STRUMIS_END_CUT_TYPES";

	}

	public class CopeCommentLine
	{
		public CopeCommentLine( int commentBlockVersion, string commentLine )
		{
			Version = commentBlockVersion;
			Valid = FromCommentString( commentLine );
		}

		/// <summary>
		/// Valid requires a side other than Invalid and a pattern ID the library accepts. Variable
		/// names are not checked here.
		/// </summary>
		public CopeCommentLine( int commentBlockVersion, CopeSide copeSide, string copePatternID, List< Tuple< string, double > > copeVars )
		{
			Version = commentBlockVersion;

			CopeSide = copeSide;
			CopePatternID = copePatternID;
			CopeVariables = copeVars;

			Valid = CopeSide != CopeSide.Invalid;
			Valid &= CopeLibrary.IsValidCopePatternID( CopePatternID );
		}

		internal bool Valid { get; set; }
		internal int Version { get; set; }
		internal CopeSide CopeSide { get; set; }
		internal string CopePatternID { get; set; }
		internal List< Tuple< string, double > > CopeVariables { get; set; }

		/// <summary>
		/// Only version 0 text is parsed. Any other version returns false, which leaves the line
		/// invalid.
		/// </summary>
		private bool FromCommentString( string commentLine )
		{
			bool lSuccess = false;
			if( Version == 0 )
			{
				lSuccess = FromCommentString_Version0( commentLine );
			}
			else
			{
				Debug.Assert( false );
			}
			return lSuccess;
		}

		internal string ToCommentString()
		{
			string lString = "";

			if( Version == 0 )
			{
				lString = ToCommentString_Version0();
			}
			else
			{
				Debug.Assert( false );
			}
			return lString;
		}

		/// <summary>
		/// The first three characters are dropped. The remainder is split on '|' into side, pattern
		/// ID and then name=value pairs. With a trailing pipe, the last piece is empty; it has no
		/// '=', so it is skipped. The line must be longer than four characters.
		/// </summary>
		private bool FromCommentString_Version0( string commentLine )
		{
			bool lSuccess = false;
			if( commentLine != null && commentLine.Length > 4 )
			{
				commentLine = commentLine.Remove( 0, 3 ); // remove comment marker and leading space
				string[] lComponents = commentLine.Split( new char[] { '|' } );
				if( lComponents.Length >= 2 ) // line like: LeftFront|$Cope_BoltUp$| 
				{
					CopeSide lParsedSide;
					string lParsedPatternID;
					List< Tuple< string, double > > lTempVars = new List< Tuple< string, double > >();

					lParsedPatternID = lComponents[ 1 ];
					lSuccess = CopeLibrary.IsValidCopePatternID( lParsedPatternID );
					lSuccess &= Enum.TryParse( lComponents[ 0 ], out lParsedSide );

					for( int ii = 2; ii < lComponents.Length; ii++ )
					{
						string[] lVarComps = lComponents[ ii ].Split( new char[] { '=' } );
						if( lVarComps.Length == 2 )
						{
							string lVarName = lVarComps[ 0 ];
							lSuccess &= CopeLibrary.IsValidVarName( lVarName );

							double lVarVal;
							lSuccess &= double.TryParse( lVarComps[ 1 ], out lVarVal );

							// lSuccess accumulates across entries, so once any name or value
							// fails, no later variables are added.
							if( lSuccess )
							{
								lTempVars.Add( new Tuple< string, double >( lVarName, lVarVal ) );
							}
						}
						else
						{
							// line type like: NumBoltsX
							// do nothing account for it.
						}
					}

					// On failure, the side, pattern ID and variables keep their previous values,
					// which are the defaults for a newly constructed line.
					if( lSuccess )
					{
						CopeSide = lParsedSide;
						CopePatternID = lParsedPatternID;
						CopeVariables = lTempVars;
					}
				}
			}
			return lSuccess;
		}

		/// <summary>
		/// Produces text such as "LeftFront|$Cope_CapTop$|TopFlangeWidth=96.2|" with a trailing
		/// pipe. The value is written with double.ToString in the current culture, and
		/// double.TryParse reads it back in the current culture as well.
		/// </summary>
		internal string ToCommentString_Version0()
		{
			string lString = CopeSide.ToString() + "|";
			lString += CopePatternID + "|";
			foreach( var jVar in CopeVariables )
			{
				lString += jVar.Item1 + "=" + jVar.Item2.ToString() + "|";
			}
			return lString;
		}
	}
}
