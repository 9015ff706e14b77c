namespace Bentley.ECObjects.Expressions
	{
	/// <summary>
	/// Main kinds of tokens during parsing
	/// </summary>
	public enum TokenCategory
		{
		None=0,
		/// <summary>
		/// Values are explicit only at the marked starts; each following member is one more than
		/// the previous, so False is 18 and Is is 20.
		/// </summary>
		True=17, //keyCode
		False,
		Like,
		Is,
		/// <summary>
		/// EndField is 39, and the run from Star through Exponentiation ends at 48.
		/// </summary>
		StartField=38,
		EndField,//39
		Star,
		Plus,
		Minus,
		Slash,
		Comma,
		IntegerDivide,
		LParen,
		RParen,
		Exponentiation,//48
		/// <summary>
		/// The run from And continues up to Xor, which is 67, directly before UnsignedShiftRight at
		/// 68.
		/// </summary>
		And=50,
		AndAlso,
		Or,
		OrElse,
		Concatenate,
		Mod,
		ShiftLeft,
		ShiftRight,
		Colon,
		LessEqual,
		GreaterEqual,
		Less,
		Greater,
		Equal,
		NotEqual,
		Not,
		Xor,
		UnsignedShiftRight=68,
		LeftBracket,
		RightBracket,
		Dot,
		IIf, //the IIf operator
		
		///<summary>
		///Error was not found by pre-pass tokenizer but was found in final tokenization
		///</summary>
		Error = 81,
		/// <summary>
		/// Ident is 82 and StringConst is 83, following Error.
		/// </summary>
		Ident,
		StringConst,
		/// <summary>
		/// BadNumber becomes 101.
		/// </summary>
		Unrecognized=100,
		BadNumber,
		/// <summary>
		/// This jumps back below Unrecognized: IntegerConstant 87, HexConstant 88 and FloatConst 89
		/// do not collide with 100 and 101.
		/// </summary>
		IntegerConstant = 87,
		HexConstant,
		FloatConst,
		/// <summary>
		/// BadHexNumber is 103 and BadFloatingPointNumber is 104.
		/// </summary>
		BadOctalNumber = 102,
		BadHexNumber,
		BadFloatingPointNumber
		}
	}
