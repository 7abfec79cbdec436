namespace ZalviRix.Local.Api.Client
{
	using System = global::System;

	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.3.0 (NJsonSchema v11.0.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public enum CoordinatorPhase
	{
		_0 = 0,

		_1 = 1,

		_2 = 2,

		_3 = 3,

		_4 = 4,

		_5 = 5,

		_6 = 6,
	}
}
