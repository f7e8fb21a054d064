/*
 * Decodes alert JSON into AlertExtraProperties, CardLayout and OutcomeScores by chaining
 * JsonReader steps built from F# function objects. Extra properties are read applicatively: Map
 * lifts a curried seed function into a reader, each Apply feeds it one more field, and Bind then
 * hands the combined result, plus ten values read earlier, to a builder. Card layouts and scores
 * are read as continuation chains. Each reader's Invoke binds one JSON field and constructs the
 * next reader, carrying every value seen so far in its fields, until a finisher calls Return with
 * the complete object. The order of fields in a chain therefore fixes the order of constructor
 * arguments.
 */
using System;
using System.Diagnostics;
using Elvera.Api.Data;
using Elvera.Json;
using Microsoft.FSharp.Core;
using R = Elvera.Json.JsonR;


namespace AlertJson
{
	internal static partial class JsonReaderFactories
	{
		internal sealed partial class AlertExtraPropertiesReader : FSharpFunc<Tuple<string, int, string, string, bool, bool, bool, Tuple<int, FSharpOption<double>, string>>, JsonReader<AlertExtraProperties>>
		{
			/// <summary>
			/// Lifts a plain function into the reader through the &lt;!&gt; operator: the resulting
			/// reader runs reader and applies func to its value.
			/// </summary>
			private static JsonReader<TResult> Map<TValue, TResult>(FSharpFunc<TValue, TResult> func, JsonReader<TValue> reader)
			{
				return JsonReader<TValue>.op_LessBangGreater<TValue, TResult>(func, reader);
			}

			/// <summary>
			/// Applicative &lt;*&gt; step: runs the reader that holds a function and the value
			/// reader, then applies the function to the value, consuming one curried parameter per
			/// call.
			/// </summary>
			private static JsonReader<TResult> Apply<TValue, TResult>(JsonReader<FSharpFunc<TValue, TResult>> func, JsonReader<TValue> reader)
			{
				return JsonReader<FSharpFunc<TValue, TResult>>.op_LessMultiplyGreater<TValue, TResult>(func, reader);
			}

			/// <summary>
			/// The tuple holds values read before this step. Rest carries the eighth to tenth items
			/// because System.Tuple nests beyond seven elements.
			/// </summary>
			public override JsonReader<AlertExtraProperties> Invoke(Tuple<string, int, string, string, bool, bool, bool, Tuple<int, FSharpOption<double>, string>> _arg61)
			{
				string item4 = _arg61.Item4;
				string item1 = _arg61.Item1;
				bool item5 = _arg61.Item5;
				string item3 = _arg61.Item3;
				string restItem3 = _arg61.Rest.Item3;
				FSharpOption<double> restItem2 = _arg61.Rest.Item2;
				int restItem1 = _arg61.Rest.Item1;
				int item2 = _arg61.Item2;
				bool item7 = _arg61.Item7;
				bool item6 = _arg61.Item6;
				// The seed takes its parameters curried in exactly this order. The three reference
				// fields are all strings, so reordering these Apply steps would still compile but
				// would put values in the wrong slots.
				var withApa = Map(new AlertExtraPropertiesSeed(), JsonReader<string>.op_DotDivideBang(new Tuple<string, string>("reference_apa", null), R.@string));
				var withChicago = Apply(withApa, JsonReader<string>.op_DotDivideBang(new Tuple<string, string>("reference_chicago", null), R.@string));
				var withMla = Apply(withChicago, JsonReader<string>.op_DotDivideBang(new Tuple<string, string>("reference_mla", null), R.@string));
				// Fields read with optOptionField reach the seed as FSharpOption values. The
				// reference fields and emogenie instead use a name paired with null or false.
				var withAddToDict = Apply(withMla, R.optOptionField<bool>("add_to_dict", R.Weak.@bool));
				var withCompanyName = Apply(withAddToDict, R.optOptionField<string>("voxCompanyName", R.@string));
				var withLogoUrl = Apply(withCompanyName, R.optOptionField<string>("voxLogoUrl", R.@string));
				var withEmogenie = Apply(withLogoUrl, JsonReader<bool>.op_DotDivideBang(new Tuple<string, bool>("emogenie", false), R.Weak.@bool));
				var withFullSentenceRewrite = Apply(withEmogenie, R.optOptionField<bool>("full_sentence_rewrite", R.Weak.@bool));
				// Bind runs the combined reader and passes its result to the builder. The builder
				// also receives the tuple values reordered: item4, item1, item5, item3, the Rest
				// items backward, item2, item7, item6. Its constructor must match that order.
				return AutoOpens.readJson.Bind(withFullSentenceRewrite, new AlertExtraPropertiesBuilder(item4, item1, item5, item3, restItem3, restItem2, restItem1, item2, item7, item6));
			}
		}

		[Serializable]
		internal sealed class CardLayoutFinisher : FSharpFunc<string, JsonReader<CardLayout>>
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public string _arg4;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public string _arg8;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public string _arg12;

			[DebuggerNonUserCode]
			internal CardLayoutFinisher(string _arg4, string _arg8, string _arg12)
			{
				this._arg4 = _arg4;
				this._arg8 = _arg8;
				this._arg12 = _arg12;
			}

			/// <summary>
			/// _arg4 comes from the step before OutcomeCardLayoutReader, _arg8 is outcome, _arg12
			/// is userMuteCategory and _arg16 is userMuteCategoryDescription. Return wraps the
			/// finished layout without binding any further field.
			/// </summary>
			public override JsonReader<CardLayout> Invoke(string _arg16)
			{
				return AutoOpens.readJson.Return(new CardLayout(_arg4, _arg8, _arg12, _arg16));
			}
		}

		[Serializable]
		internal sealed class MuteCategoryDescriptionReader : FSharpFunc<string, JsonReader<CardLayout>>
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public string _arg4;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public string _arg8;

			[DebuggerNonUserCode]
			internal MuteCategoryDescriptionReader(string _arg4, string _arg8)
			{
				this._arg4 = _arg4;
				this._arg8 = _arg8;
			}

			/// <summary>
			/// _arg12 is the userMuteCategory value just read. Both earlier values travel on in the
			/// finisher's fields.
			/// </summary>
			public override JsonReader<CardLayout> Invoke(string _arg12)
			{
				return AutoOpens.readJson.Bind(JsonReader<string>.op_DotDivideBang(new Tuple<string, string>("userMuteCategoryDescription", null), R.@string), new CardLayoutFinisher(_arg4, _arg8, _arg12));
			}
		}

		[Serializable]
		internal sealed class MuteCategoryReader : FSharpFunc<string, JsonReader<CardLayout>>
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public string _arg4;

			[DebuggerNonUserCode]
			internal MuteCategoryReader(string _arg4)
			{
				this._arg4 = _arg4;
			}

			/// <summary>
			/// _arg8 is the outcome string that OutcomeCardLayoutReader just read.
			/// </summary>
			public override JsonReader<CardLayout> Invoke(string _arg8)
			{
				return AutoOpens.readJson.Bind(JsonReader<string>.op_DotDivideBang(new Tuple<string, string>("userMuteCategory", null), R.@string), new MuteCategoryDescriptionReader(_arg4, _arg8));
			}
		}

		[Serializable]
		internal sealed class OutcomeCardLayoutReader : FSharpFunc<string, JsonReader<CardLayout>>
		{
			[DebuggerNonUserCode]
			internal OutcomeCardLayoutReader()
			{
			}

			/// <summary>
			/// Reads outcome with R.field, while the two mute fields that follow use the
			/// name-with-null pairing. _arg4 is passed forward so the layout's first argument
			/// survives the chain.
			/// </summary>
			public override JsonReader<CardLayout> Invoke(string _arg4)
			{
				return AutoOpens.readJson.Bind(R.field("outcome", R.@string), new MuteCategoryReader(_arg4));
			}
		}

		[Serializable]
		internal sealed class OutcomeScoresFinisher : FSharpFunc<FSharpOption<double>, JsonReader<OutcomeScores>>
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double _arg4;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double _arg8;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double _arg12;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double _arg16;

			[DebuggerNonUserCode]
			internal OutcomeScoresFinisher(double _arg4, double _arg8, double _arg12, double _arg16)
			{
				this._arg4 = _arg4;
				this._arg8 = _arg8;
				this._arg12 = _arg12;
				this._arg16 = _arg16;
			}

			/// <summary>
			/// _arg16 is the Tone score and _arg20 the optional Style guide score. The first three
			/// scores come from earlier steps.
			/// </summary>
			public override JsonReader<OutcomeScores> Invoke(FSharpOption<double> _arg20)
			{
				return AutoOpens.readJson.Return(new OutcomeScores(_arg4, _arg8, _arg12, _arg16, _arg20));
			}
		}

		[Serializable]
		internal sealed class StyleGuideScoreReader : FSharpFunc<double, JsonReader<OutcomeScores>>
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double _arg4;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double _arg8;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double _arg12;

			[DebuggerNonUserCode]
			internal StyleGuideScoreReader(double _arg4, double _arg8, double _arg12)
			{
				this._arg4 = _arg4;
				this._arg8 = _arg8;
				this._arg12 = _arg12;
			}

			/// <summary>
			/// _arg16 is the Tone value just read. Style guide is read with optOptionField, which
			/// is why the finisher takes an FSharpOption.
			/// </summary>
			public override JsonReader<OutcomeScores> Invoke(double _arg16)
			{
				return AutoOpens.readJson.Bind(R.optOptionField<double>("Style guide", R.@float), new OutcomeScoresFinisher(_arg4, _arg8, _arg12, _arg16));
			}
		}

		[Serializable]
		internal sealed class ToneScoreReader : FSharpFunc<double, JsonReader<OutcomeScores>>
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double _arg4;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double _arg8;

			[DebuggerNonUserCode]
			internal ToneScoreReader(double _arg4, double _arg8)
			{
				this._arg4 = _arg4;
				this._arg8 = _arg8;
			}

			/// <summary>
			/// _arg12 is the third score handed in by the previous step. Tone is read as a float
			/// with R.field and reaches the finisher as its fourth argument.
			/// </summary>
			public override JsonReader<OutcomeScores> Invoke(double _arg12)
			{
				return AutoOpens.readJson.Bind(R.field<double>("Tone", R.@float), new StyleGuideScoreReader(_arg4, _arg8, _arg12));
			}
		}

		[Serializable]
		internal sealed partial class EngagementScoreReader : FSharpFunc<double, JsonReader<OutcomeScores>>
		{
			/// <summary>
			/// Holds the first captured score, kept for later steps in the same way as the _arg
			/// fields of the readers above.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public double _arg4;
		}
	}
}
