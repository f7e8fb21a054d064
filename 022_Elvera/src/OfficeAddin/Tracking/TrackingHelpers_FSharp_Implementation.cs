/*
 * Builds telemetry calls and JSON payload pieces for the Office add-in as small F# function
 * objects, plus static helpers that order, hash and update environment records. Many of the
 * FSharpFunc subclasses hold an OfficeAddinGnar instance and some event parameters. When invoked
 * with an optional list of string-to-JsonValue pairs, they pass that list on to trackAddin,
 * trackInstaller or trackPerformanceMetrics. Other function objects turn strings, numbers, tuples
 * and time spans into pair lists or JSON values, and wherever a string becomes a JsonValue, a null
 * string becomes JsonValue.Null. The only shared mutable state touched here is the
 * appLoadedEnvironment reference cell on the tracking instance: InitializeAppLoadedEnvironment
 * fills it, and SetUnderlineEngine has an effect only once it holds a value.
 */
namespace OfficeAddin.Tracking {
    using System;
    using System.Diagnostics;
    using otp=System.Collections.Generic.KeyValuePair<string, Elvera.Json.JsonValue>;
    using jv=Elvera.Json.JsonValue;
    using jo=Elvera.Json.JsonObject;
    using s=System.String;
    using Microsoft.FSharp.Core;
    using Microsoft.FSharp.Collections;
    using GnarAppLoadedEnvironment=Elvera.Tracking.Gnar.GnarAppLoadedEnvironment;
    using OE=Elvera.Tracking.Gnar.OfficeAddinGnar;
    using Ob=Elvera.Tracking.Gnar.ObjectType;
    using Ac=Elvera.Tracking.Gnar.ActionType;
    using Tp=System.Tuple<string, string>;
    
    /// <summary>
    /// Function from an environment record to a copy of it with only the underline-engine flag
    /// replaced. SetUnderlineEngine passes it to OptionModule.Map, so it runs only when an
    /// environment is present.
    /// </summary>
    [Serializable]
    internal sealed class UnderlineEngineUpdater : FSharpFunc<GnarAppLoadedEnvironment, GnarAppLoadedEnvironment> {
        
        /// <summary>
        /// The flag written into each copy. The field is public and mutable, so changing it after
        /// construction changes the result of later Invoke calls.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool isNewUE;
        
        [DebuggerNonUserCode()]
        internal UnderlineEngineUpdater(bool isNewUE) {
            this.isNewUE = isNewUE;
        }
        
        public override GnarAppLoadedEnvironment Invoke(GnarAppLoadedEnvironment x) {
            // The constructor order is fullWindowsVersion, osBitCapacity, hostAppName,
            // hostAppVersion, hostAppBitCapacity, engine flag, unifiedSignin. Swapping two string
            // arguments would still compile but would move values between fields. Example: x with
            // isNewUnderlineEngine false and isNewUE true gives a record equal to x except that
            // the flag is true.
            return new GnarAppLoadedEnvironment(x.fullWindowsVersion, x.osBitCapacity, x.hostAppName, x.hostAppVersion, x.hostAppBitCapacity, isNewUE, x.unifiedSignin);
        }
        
    }
    
    /// <summary>
    /// Forwards an optional property list to trackInstaller, together with the object-type and
    /// action-type values stored in this instance. The generic argument is fixed to the pair list
    /// type.
    /// </summary>
    [Serializable]
    internal sealed class InstallerTrackHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        /// <summary>
        /// The tracking instance that receives the call. It must be assigned before Invoke, because
        /// calling trackInstaller through a null reference throws NullReferenceException.
        /// </summary>
        public OE @this;
        /// <summary>
        /// Object type passed as the first argument of trackInstaller; it is set by whoever
        /// constructs the handler.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ob _arg2;
        /// <summary>
        /// Action type passed as the second argument of trackInstaller.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ac _arg1;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            // props goes through unchanged, so None (null at runtime) reaches trackInstaller as is
            // and no empty list is put in its place.
            this.@this.trackInstaller<FSharpList<otp>>(_arg2, _arg1, props);
            // F# represents the unit result as null, so returning null is the normal completion.
            return null;
        }
        
    }
    
    /// <summary>
    /// Same forwarding to trackInstaller as InstallerTrackHandler. What it reports depends only on
    /// the stored _arg2 and _arg1 values.
    /// </summary>
    [Serializable]
    internal sealed class InstallerDeferredTrackHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ob _arg2;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ac _arg1;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackInstaller<FSharpList<otp>>(_arg2, _arg1, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Forwards to trackInstaller in the same way; only the stored object and action types set what
    /// gets reported.
    /// </summary>
    [Serializable]
    internal sealed class InstallerTrackRetryHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ob _arg2;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ac _arg1;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackInstaller<FSharpList<otp>>(_arg2, _arg1, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Forwards to trackInstaller in the same way, with the object and action types held in its
    /// fields.
    /// </summary>
    [Serializable]
    internal sealed class InstallerTrackFinishHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ob _arg2;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ac _arg1;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackInstaller<FSharpList<otp>>(_arg2, _arg1, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Forwards to trackInstaller in the same way, with the object and action types held in its
    /// fields.
    /// </summary>
    [Serializable]
    internal sealed class InstallerTrackStartHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ob _arg2;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ac _arg1;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackInstaller<FSharpList<otp>>(_arg2, _arg1, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Reports the event "enableElvera-toggle-click" with action "click". The stored target and
    /// objectId options and the caller's props are passed through unchanged.
    /// </summary>
    [Serializable]
    internal sealed class ElveraToggleClickHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        /// <summary>
        /// Optional target name; None is allowed and goes to trackAddin as null.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<s> target;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<s> objectId;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackAddin("enableElvera-toggle-click", "click", target, objectId, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Reports "openElveraByDefault-toggle-click" with action "click", passing its captured target
    /// and objectId options along.
    /// </summary>
    [Serializable]
    internal sealed class OpenByDefaultToggleHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> target;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> objectId;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackAddin("openElveraByDefault-toggle-click", "click", target, objectId, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Reports "tour-popup-show" with action "show". Only the event name and action differ from the
    /// click handlers.
    /// </summary>
    [Serializable]
    internal sealed class TourPopupShowHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> target;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> objectId;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackAddin("tour-popup-show", "show", target, objectId, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Reports a click whose event name comes from the evName field instead of a literal, so one
    /// class serves many buttons.
    /// </summary>
    [Serializable]
    internal sealed class EventClickHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        /// <summary>
        /// Event name sent to trackAddin. It is not checked for null or empty here.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public string evName;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> target;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> objectId;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackAddin(evName, "click", target, objectId, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Reports "outcomeAllIssues-button-click" with action "click".
    /// </summary>
    [Serializable]
    internal sealed class OutcomeAllIssuesClickHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> target;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> objectId;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackAddin("outcomeAllIssues-button-click", "click", target, objectId, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Reports "outcomeLens-button-click" with action "click".
    /// </summary>
    [Serializable]
    internal sealed class OutcomeLensClickHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> target;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> objectId;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackAddin("outcomeLens-button-click", "click", target, objectId, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Sends the same event name and action as OutcomeLensClickHandler. Events from the two can be
    /// told apart only by their captured target, objectId and props.
    /// </summary>
    [Serializable]
    internal sealed class OutcomeLensSecondaryClickHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> target;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> objectId;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackAddin("outcomeLens-button-click", "click", target, objectId, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Reports "getPremium-button-click" with action "click".
    /// </summary>
    [Serializable]
    internal sealed class GetPremiumClickHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> target;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> objectId;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackAddin("getPremium-button-click", "click", target, objectId, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Reports "getPremium-sidebar-show" with action "show".
    /// </summary>
    [Serializable]
    internal sealed class GetPremiumSidebarShowHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> target;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> objectId;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackAddin("getPremium-sidebar-show", "show", target, objectId, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Two-argument function that takes a string and an environment and returns the environment's
    /// unifiedSignin value. Deriving from OptimizedClosures lets F# callers pass both arguments in
    /// one call without building an intermediate function.
    /// </summary>
    [Serializable]
    internal sealed class EnvironmentNameSelector : OptimizedClosures.FSharpFunc<string, GnarAppLoadedEnvironment, string> {
        
        [DebuggerNonUserCodeAttribute()]
        internal EnvironmentNameSelector() {
        }
        
        /// <summary>
        /// The string argument does not affect the result: ("x", env) and ("y", env) both return
        /// env.unifiedSignin, including a null value.
        /// </summary>
        public override string Invoke(string _arg5, GnarAppLoadedEnvironment x) {
            return x.unifiedSignin;
        }
        
    }
    
    /// <summary>
    /// Reports "signin-form-success" with action "success".
    /// </summary>
    [Serializable]
    internal sealed class SigninFormSuccessHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> target;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> objectId;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackAddin("signin-form-success", "success", target, objectId, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Reports "signin-form-attempt" with action "attempt".
    /// </summary>
    [Serializable]
    internal sealed class SigninFormAttemptHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> target;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> objectId;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackAddin("signin-form-attempt", "attempt", target, objectId, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Turns a (field name, error message) tuple into a JSON object with the keys fieldName and
    /// errorMessage.
    /// </summary>
    [Serializable]
    internal sealed class FieldErrorJsonConverter : FSharpFunc<Tp, jv> {
        
        [DebuggerNonUserCodeAttribute()]
        internal FieldErrorJsonConverter() {
        }
        
        public override jv Invoke(Tp tupledArg) {
            string a = tupledArg.Item1;
            string b = tupledArg.Item2;
            string f = "fieldName";
            FSharpList<otp> c;
            jv k;
            // A null field name becomes JsonValue.Null, so the key is always present but may hold
            // null.
            if (ReferenceEquals(a, null)) {
                k = jv.Null;
            }
            else {
                k = jv.NewString(a);
            }
            otp m = new otp(f, k);
            string n = "errorMessage";
            jv o;
            // The message is handled the same way: null gives a JSON null value instead of an
            // empty string.
            if (ReferenceEquals(b, null)) {
                o = jv.Null;
            }
            else {
                o = jv.NewString(b);
            }
            // The list is built from the end with Cons, so fieldName comes first. Example:
            // ("email", "required") gives pairs [fieldName:"email"; errorMessage:"required"]
            // before ofPairs builds the value.
            c = FSharpList<otp>.Cons(m, FSharpList<otp>.Cons(new otp(n, o), FSharpList<otp>.Empty));
            return jv.ofPairs(c);
        }
        
    }
    
    /// <summary>
    /// Same behaviour as EnvironmentNameSelector: the string argument is ignored and unifiedSignin
    /// is returned.
    /// </summary>
    [Serializable]
    internal sealed class EnvironmentNameSelectorAlt : OptimizedClosures.FSharpFunc<string, GnarAppLoadedEnvironment, string> {
        
        [DebuggerNonUserCodeAttribute()]
        internal EnvironmentNameSelectorAlt() {
        }
        
        public override string Invoke(string _arg6, GnarAppLoadedEnvironment x) {
            return x.unifiedSignin;
        }
        
    }
    
    /// <summary>
    /// Reports "signin-form-fail" with action "fail".
    /// </summary>
    [Serializable]
    internal sealed class SigninFormFailHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> target;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> objectId;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackAddin("signin-form-fail", "fail", target, objectId, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Reports the bare event name "fail" with action "fail", passing target, objectId and props
    /// through.
    /// </summary>
    [Serializable]
    internal sealed class FailHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> target;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> objectId;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackAddin("fail", "fail", target, objectId, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Converts a host crash report into a "hostAppCrash" event. Unlike the other handlers, it
    /// builds its own property list instead of receiving one.
    /// </summary>
    [Serializable]
    internal sealed class CrashReportHandler : FSharpFunc<Elvera.AddIn.Interfaces.Diagnostics.CrashInfo, Unit> {
        
        /// <summary>
        /// Tracking instance used both to convert the crash time and to send the event.
        /// </summary>
        public OE @this;
        
        public override Unit Invoke(Elvera.AddIn.Interfaces.Diagnostics.CrashInfo info) {
            FSharpList<otp> a;
            s b = info.Message;
            string f = "message";
            jv k;
            // A null crash message becomes JsonValue.Null, so the message key is still sent.
            if (ReferenceEquals(b, null)) {
                k = jv.Null;
            }
            else {
                k = jv.NewString(b);
            }
            otp m = new otp(f, k);
            // The DateTime is converted to an int Unix timestamp by the tracking instance and then
            // widened to long for JsonValue.NewInteger.
            int e = this.@this.localTimeToUnixTimeStamp(info.DateTime);
            string n = "timeStamp";
            // Property order is message, then timeStamp. Example: message "boom" at timestamp 1000
            // gives [message:"boom"; timeStamp:1000].
            a = FSharpList<otp>.Cons(m, FSharpList<otp>.Cons(new otp(n, jv.NewInteger(((long)(e)))), FSharpList<otp>.Empty));
            // Passing null for target and objectId means None in F# option terms. The props are
            // wrapped in Some, so the list is always present.
            this.@this.trackAddin("hostAppCrash", "hostAppCrash", null, null, FSharpOption<FSharpList<otp>>.Some(a));
            return null;
        }
        
    }
    
    /// <summary>
    /// Reports "initialization-fail" with action "fail".
    /// </summary>
    [Serializable]
    internal sealed class InitializationFailHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> target;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> objectId;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackAddin("initialization-fail", "fail", target, objectId, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Sends a click under the event name held in evName, like EventClickHandler; target and
    /// objectId are passed through as given.
    /// </summary>
    [Serializable]
    internal sealed class EventClickWithIdHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public string evName;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> target;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> objectId;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackAddin(evName, "click", target, objectId, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Forwards the optional props to trackPerformanceMetrics, together with the stored object and
    /// action types.
    /// </summary>
    [Serializable]
    internal sealed class PerformanceMetricsHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        /// <summary>
        /// Object type given as the first argument of trackPerformanceMetrics.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ob _arg4;
        /// <summary>
        /// Action type given as the second argument of trackPerformanceMetrics.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ac _arg3;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackPerformanceMetrics(_arg4, _arg3, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Same forwarding to trackPerformanceMetrics as PerformanceMetricsHandler, with its own stored
    /// type values.
    /// </summary>
    [Serializable]
    internal sealed class PerformanceMetricsSecondHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ob _arg4;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ac _arg3;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackPerformanceMetrics(_arg4, _arg3, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Same forwarding to trackPerformanceMetrics; only the stored _arg4 and _arg3 decide what is
    /// reported.
    /// </summary>
    [Serializable]
    internal sealed class PerformanceMetricsThirdHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ob _arg4;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ac _arg3;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackPerformanceMetrics(_arg4, _arg3, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Same forwarding to trackPerformanceMetrics, with the object and action types held in its
    /// fields.
    /// </summary>
    [Serializable]
    internal sealed class PerformanceMetricsFourthHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ob _arg4;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ac _arg3;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackPerformanceMetrics(_arg4, _arg3, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Turns a task-pane start-up duration into a one-element pair list keyed "taskPaneInit", in
    /// whole milliseconds.
    /// </summary>
    [Serializable]
    internal sealed class TaskPaneInitTimeJson : FSharpFunc<TimeSpan, FSharpList<otp>> {
        
        [DebuggerNonUserCodeAttribute()]
        internal TaskPaneInitTimeJson() {
        }
        
        public override FSharpList<otp> Invoke(TimeSpan x) {
            // The cast truncates toward zero, so 1234.9 ms becomes 1234. Spans beyond int range
            // (about 24.8 days) do not give a meaningful value.
            int a = ((int)(x.TotalMilliseconds));
            string c = "taskPaneInit";
            return FSharpList<otp>.Cons(new otp(c, jv.NewInteger(((long)(a)))), FSharpList<otp>.Empty);
        }
        
    }
    
    /// <summary>
    /// Same forwarding to trackPerformanceMetrics, with the object and action types held in its
    /// fields.
    /// </summary>
    [Serializable]
    internal sealed class PerformanceMetricsFifthHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ob _arg4;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public Ac _arg3;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackPerformanceMetrics(_arg4, _arg3, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Turns an optional pair into a list with zero or one element, so optional properties can be
    /// joined onto other lists.
    /// </summary>
    [Serializable]
    internal sealed class OptionalPairToListConverter : FSharpFunc<FSharpOption<otp>, FSharpList<otp>> {
        
        [DebuggerNonUserCodeAttribute()]
        internal OptionalPairToListConverter() {
        }
        
        public override FSharpList<otp> Invoke(FSharpOption<otp> _arg7) {
            // F# represents None as null, so a null argument is the empty case. Some(p) gives [p].
            if (_arg7 == null) {
                return FSharpList<otp>.Empty;
            }
            else {
                FSharpOption<otp> a = _arg7;
                return FSharpList<otp>.Cons(a.Value, FSharpList<otp>.Empty);
            }
        }
        
    }
    
    /// <summary>
    /// Wraps an int duration as a one-element list keyed "officeTime". The value is widened to
    /// long, so no range is lost.
    /// </summary>
    [Serializable]
    internal sealed class OfficeTimeJson : FSharpFunc<int, FSharpList<otp>> {
        
        [DebuggerNonUserCodeAttribute()]
        internal OfficeTimeJson() {
        }
        
        public override FSharpList<otp> Invoke(int x) {
            string b = "officeTime";
            return FSharpList<otp>.Cons(new otp(b, jv.NewInteger(((long)(x)))), FSharpList<otp>.Empty);
        }
        
    }
    
    /// <summary>
    /// Wraps an error text as a one-element list keyed "officeTimeError"; a null text is sent as
    /// JSON null.
    /// </summary>
    [Serializable]
    internal sealed class OfficeTimeErrorJson : FSharpFunc<s, FSharpList<otp>> {
        
        [DebuggerNonUserCodeAttribute()]
        internal OfficeTimeErrorJson() {
        }
        
        public override FSharpList<otp> Invoke(s x) {
            string b = "officeTimeError";
            jv c;
            if (ReferenceEquals(x, null)) {
                c = jv.Null;
            }
            else {
                c = jv.NewString(x);
            }
            return FSharpList<otp>.Cons(new otp(b, c), FSharpList<otp>.Empty);
        }
        
    }
    
    /// <summary>
    /// Wraps an int as a one-element list keyed "elapsedTime". Example: 250 gives
    /// [elapsedTime:250].
    /// </summary>
    [Serializable]
    internal sealed class ElapsedTimeJson : FSharpFunc<int, FSharpList<otp>> {
        
        [DebuggerNonUserCodeAttribute()]
        internal ElapsedTimeJson() {
        }
        
        public override FSharpList<otp> Invoke(int x) {
            string b = "elapsedTime";
            return FSharpList<otp>.Cons(new otp(b, jv.NewInteger(((long)(x)))), FSharpList<otp>.Empty);
        }
        
    }
    
    /// <summary>
    /// Builds a JSON object from an emoji name and an optional brand-tone label. The tone pair is
    /// added only when a label is present.
    /// </summary>
    [Serializable]
    internal sealed class EmojiNameJson : FSharpFunc<Tuple<string, FSharpOption<Elvera.AddIn.Interfaces.ToneDetector.BrandToneLabel>>, jv> {
        
        /// <summary>
        /// Tracking instance needed by BrandToneToJsonPairs to turn the label into text.
        /// </summary>
        public OE @this;
        
        public override jv Invoke(Tuple<string, FSharpOption<Elvera.AddIn.Interfaces.ToneDetector.BrandToneLabel>> tupledArg) {
            s a = tupledArg.Item1;
            FSharpOption<Elvera.AddIn.Interfaces.ToneDetector.BrandToneLabel> b = tupledArg.Item2;
            string m = "emojiName";
            FSharpList<otp> c;
            jv n;
            if (ReferenceEquals(a, null)) {
                n = jv.Null;
            }
            else {
                n = jv.NewString(a);
            }
            // The emojiName pair is built first so it leads the final list; a null name becomes
            // JSON null.
            FSharpList<otp> o = FSharpList<otp>.Cons(new otp(m, n), FSharpList<otp>.Empty);
            FSharpList<otp> f = FSharpList<otp>.Empty;
            FSharpList<otp> v;
            // None (null) adds nothing, so the result then has only emojiName.
            if (b == null) {
                v = f;
            }
            else {
                FSharpOption<Elvera.AddIn.Interfaces.ToneDetector.BrandToneLabel> k = b;
                // With Some label, the single brandTone pair comes from the tracking instance's
                // own label-to-text conversion.
                v = TrackingHelpers.BrandToneToJsonPairs(this.@this, k.Value);
            }
            // Appending keeps the order emojiName then brandTone. Example: ("smile", Some label)
            // gives two keys, and ("smile", None) gives one.
            c = Operators.op_Append<otp>(o, v);
            return jv.ofPairs(c);
        }
        
    }
    
    /// <summary>
    /// Reports "toneDetector-window-show" with action "show".
    /// </summary>
    [Serializable]
    internal sealed class ToneDetectorWindowShowHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> target;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> objectId;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackAddin("toneDetector-window-show", "show", target, objectId, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Reports "displaySettings-option-change" with action "change".
    /// </summary>
    [Serializable]
    internal sealed class DisplaySettingsChangeHandler : FSharpFunc<FSharpOption<FSharpList<otp>>, Unit> {
        
        public OE @this;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> target;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpOption<string> objectId;
        
        public override Unit Invoke(FSharpOption<FSharpList<otp>> props) {
            this.@this.trackAddin("displaySettings-option-change", "change", target, objectId, props);
            return null;
        }
        
    }
    
    /// <summary>
    /// Two-argument function over a pair list and an environment. It returns the environment's own
    /// pair list from toList.
    /// </summary>
    [Serializable]
    internal sealed class AppendEnvironmentPairs : OptimizedClosures.FSharpFunc<FSharpList<otp>, GnarAppLoadedEnvironment, FSharpList<otp>> {
        
        [DebuggerNonUserCodeAttribute()]
        internal AppendEnvironmentPairs() {
        }
        
        public override FSharpList<otp> Invoke(FSharpList<otp> _arg2, GnarAppLoadedEnvironment x) {
            // The incoming list does not appear in the result; only x.toList() is returned.
            return x.toList();
        }
        
    }
    
    /// <summary>
    /// Turns a (key, value) string tuple into a JSON pair through MakeStringPair, so a null value
    /// becomes JSON null.
    /// </summary>
    [Serializable]
    internal sealed class TupleToPairConverter : FSharpFunc<Tp, otp> {
        
        [DebuggerNonUserCodeAttribute()]
        internal TupleToPairConverter() {
        }
        
        public override otp Invoke(Tp tupledArg) {
            string a = tupledArg.Item1;
            string b = tupledArg.Item2;
            return TrackingHelpers.MakeStringPair(a, b);
        }
        
    }
    
    /// <summary>
    /// Wraps a plan name as a one-element list keyed "planName". A null name gives a JSON null
    /// value.
    /// </summary>
    [Serializable]
    internal sealed class PlanNameJson : FSharpFunc<string, FSharpList<otp>> {
        
        [DebuggerNonUserCodeAttribute()]
        internal PlanNameJson() {
        }
        
        public override FSharpList<otp> Invoke(string x) {
            string b = "planName";
            jv c;
            if (ReferenceEquals(x, null)) {
                c = jv.Null;
            }
            else {
                c = jv.NewString(x);
            }
            return FSharpList<otp>.Cons(new otp(b, c), FSharpList<otp>.Empty);
        }
        
    }
    
    /// <summary>
    /// Produces a single ("mutedCategory", category) string tuple. TupleToPairConverter can turn
    /// such tuples into JSON pairs.
    /// </summary>
    [Serializable]
    internal sealed class MutedCategoryTuples : FSharpFunc<string, FSharpList<Tp>> {
        
        [DebuggerNonUserCodeAttribute()]
        internal MutedCategoryTuples() {
        }
        
        public override FSharpList<Tp> Invoke(string category) {
            // No null check happens here; a null category stays null in the tuple until
            // MakeStringPair maps it to JSON null.
            return FSharpList<Tp>.Cons(new Tp("mutedCategory", category), FSharpList<Tp>.Empty);
        }
        
    }
    
    /// <summary>
    /// One-argument string function that forwards to the function held in clo2. StringPipelineCurry
    /// creates it around the result of applying the first argument.
    /// </summary>
    [Serializable]
    internal sealed class StringPipelineStep : FSharpFunc<string, string> {
        
        /// <summary>
        /// The function every call is forwarded to; it must be non-null when Invoke runs.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> clo2;
        
        [DebuggerNonUserCodeAttribute()]
        internal StringPipelineStep(FSharpFunc<string, string> clo2) {
            this.clo2 = clo2;
        }
        
        /// <summary>
        /// Returns the inner result unchanged, so the wrapper does not affect the value.
        /// </summary>
        public override string Invoke(string arg20) {
            return this.clo2.Invoke(arg20);
        }
        
    }
    
    /// <summary>
    /// Wraps a curried two-string function: applying the first string returns a one-string function
    /// that completes the call.
    /// </summary>
    [Serializable]
    internal sealed class StringPipelineCurry : FSharpFunc<string, FSharpFunc<string, string>> {
        
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> clo1;
        
        [DebuggerNonUserCodeAttribute()]
        internal StringPipelineCurry(FSharpFunc<string, FSharpFunc<string, string>> clo1) {
            this.clo1 = clo1;
        }
        
        /// <summary>
        /// clo1 is applied to the first argument right away, and its result is wrapped in a
        /// StringPipelineStep. Example: f "a" "b" runs clo1("a") now and the step ("b") later.
        /// </summary>
        public override FSharpFunc<string, string> Invoke(string arg10) {
            FSharpFunc<string, string> a = this.clo1.Invoke(arg10);
            return new StringPipelineStep(a);
        }
        
    }
    
    /// <summary>
    /// Turns any enumerable of string-to-JsonValue pairs into a JsonObject through
    /// JsonObject.ofPairs. The type constraint lets F# lists and other sequences be passed without
    /// conversion.
    /// </summary>
    [Serializable]
    internal sealed class PairsToJsonObject<T> : FSharpFunc<T, jo> where T : System.Collections.Generic.IEnumerable<otp> {
        
        [DebuggerNonUserCodeAttribute()]
        internal PairsToJsonObject() {
        }
        
        /// <summary>
        /// What duplicate keys or a null sequence do depends on JsonObject.ofPairs, not on this
        /// wrapper.
        /// </summary>
        public override jo Invoke(T arg00) {
            return jo.ofPairs(arg00);
        }
        
    }
    
    /// <summary>
    /// Forwards a string to clo2, like StringPipelineStep; StringPipelineCurryAlt creates it.
    /// </summary>
    [Serializable]
    internal sealed class StringPipelineStepAlt : FSharpFunc<string, string> {
        
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> clo2;
        
        [DebuggerNonUserCodeAttribute()]
        internal StringPipelineStepAlt(FSharpFunc<string, string> clo2) {
            this.clo2 = clo2;
        }
        
        public override string Invoke(string arg20) {
            return this.clo2.Invoke(arg20);
        }
        
    }
    
    /// <summary>
    /// Curried wrapper like StringPipelineCurry, but it returns a StringPipelineStepAlt for the
    /// second argument.
    /// </summary>
    [Serializable]
    internal sealed class StringPipelineCurryAlt : FSharpFunc<string, FSharpFunc<string, string>> {
        
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> clo1;
        
        [DebuggerNonUserCodeAttribute()]
        internal StringPipelineCurryAlt(FSharpFunc<string, FSharpFunc<string, string>> clo1) {
            this.clo1 = clo1;
        }
        
        public override FSharpFunc<string, string> Invoke(string arg10) {
            FSharpFunc<string, string> a = this.clo1.Invoke(arg10);
            return new StringPipelineStepAlt(a);
        }
        
    }
    
    /// <summary>
    /// Same conversion as PairsToJsonObject: a sequence of pairs becomes a JsonObject through
    /// ofPairs.
    /// </summary>
    [Serializable]
    internal sealed class PairsToJsonObjectAlt<T> : FSharpFunc<T, jo> where T : System.Collections.Generic.IEnumerable<otp> {
        
        [DebuggerNonUserCodeAttribute()]
        internal PairsToJsonObjectAlt() {
        }
        
        public override jo Invoke(T arg00) {
            return jo.ofPairs(arg00);
        }
        
    }
    
    /// <summary>
    /// Forwards a string to clo2; StringPipelineCurrySecond creates it.
    /// </summary>
    [Serializable]
    internal sealed class StringPipelineStepSecond : FSharpFunc<string, string> {
        
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> clo2;
        
        [DebuggerNonUserCodeAttribute()]
        internal StringPipelineStepSecond(FSharpFunc<string, string> clo2) {
            this.clo2 = clo2;
        }
        
        public override string Invoke(string arg20) {
            return this.clo2.Invoke(arg20);
        }
        
    }
    
    /// <summary>
    /// Applies clo1 to the first string and wraps the resulting function in a
    /// StringPipelineStepSecond.
    /// </summary>
    [Serializable]
    internal sealed class StringPipelineCurrySecond : FSharpFunc<string, FSharpFunc<string, string>> {
        
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> clo1;
        
        [DebuggerNonUserCodeAttribute()]
        internal StringPipelineCurrySecond(FSharpFunc<string, FSharpFunc<string, string>> clo1) {
            this.clo1 = clo1;
        }
        
        public override FSharpFunc<string, string> Invoke(string arg10) {
            FSharpFunc<string, string> a = this.clo1.Invoke(arg10);
            return new StringPipelineStepSecond(a);
        }
        
    }
    
    /// <summary>
    /// Forwards a string to clo2; StringPipelineCurryThird creates it.
    /// </summary>
    [Serializable]
    internal sealed class StringPipelineStepThird : FSharpFunc<string, string> {
        
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, string> clo2;
        
        [DebuggerNonUserCodeAttribute()]
        internal StringPipelineStepThird(FSharpFunc<string, string> clo2) {
            this.clo2 = clo2;
        }
        
        public override string Invoke(string arg20) {
            return this.clo2.Invoke(arg20);
        }
        
    }
    
    /// <summary>
    /// Applies clo1 to the first string and wraps the resulting function in a
    /// StringPipelineStepThird.
    /// </summary>
    [Serializable]
    internal sealed class StringPipelineCurryThird : FSharpFunc<string, FSharpFunc<string, string>> {
        
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public FSharpFunc<string, FSharpFunc<string, string>> clo1;
        
        [DebuggerNonUserCodeAttribute()]
        internal StringPipelineCurryThird(FSharpFunc<string, FSharpFunc<string, string>> clo1) {
            this.clo1 = clo1;
        }
        
        public override FSharpFunc<string, string> Invoke(string arg10) {
            FSharpFunc<string, string> a = this.clo1.Invoke(arg10);
            return new StringPipelineStepThird(a);
        }
        
    }
}
namespace OfficeAddin.Tracking {
    using otp=System.Collections.Generic.KeyValuePair<string, Elvera.Json.JsonValue>;
    using jv=Elvera.Json.JsonValue;
    using GnarAppLoadedEnvironment=Elvera.Tracking.Gnar.GnarAppLoadedEnvironment;
    using ProofitOrderOptions=Elvera.Tracking.Gnar.ProofitOrderOptions;
    using s=System.String;
    using Microsoft.FSharp.Core;
    using Microsoft.FSharp.Collections;
    using OE=Elvera.Tracking.Gnar.OfficeAddinGnar;
    
    /// <summary>
    /// Static helpers for the environment and order-option records (ordering, hashing), for filling
    /// and updating the tracking instance's environment cell, and for building JSON pairs.
    /// </summary>
    internal static class TrackingHelpers {
        
        /// <summary>
        /// Orders two environments by hostAppName, then hostAppVersion, then hostAppBitCapacity,
        /// then the engine flag, then unifiedSignin, stopping at the first difference.
        /// fullWindowsVersion and osBitCapacity are not part of the comparison.
        /// </summary>
        internal static int CompareEnvironments(GnarAppLoadedEnvironment @this, GnarAppLoadedEnvironment obj, Unit unitVar) {
            int a;
            // CompareOrdinal compares character codes without culture rules and puts null before
            // any non-null string. The result can be any negative or positive number, so callers
            // should test only its sign.
            a = s.CompareOrdinal(@this.hostAppName, obj.hostAppName);
            if (a < 0) {
                return a;
            }
            else {
                if (a > 0) {
                    return a;
                }
            }
            int c = s.CompareOrdinal(@this.hostAppVersion, obj.hostAppVersion);
            if (c < 0) {
                return c;
            }
            else {
                if (c > 0) {
                    return c;
                }
            }
            int e = s.CompareOrdinal(@this.hostAppBitCapacity, obj.hostAppBitCapacity);
            if (e < 0) {
                return e;
            }
            else {
                if (e > 0) {
                    return e;
                }
            }
            int f;
            bool k = @this.isNewUnderlineEngine;
            bool m = obj.isNewUnderlineEngine;
            int n;
            // The flags are compared as 0 and 1. Example: false against true gives -1, true
            // against false gives 1, and equal flags give 0.
            if ((k ? 1 : 0) < (m ? 1 : 0)) {
                n = -1;
            }
            else {
                n = ((k ? 1 : 0) > (m ? 1 : 0) ? 1 : 0);
            }
            f = n;
            if (f < 0) {
                return f;
            }
            else {
                if (f > 0) {
                    return f;
                }
            }
            // Last key. If all earlier keys are equal, the ordinal order of unifiedSignin decides.
            return s.CompareOrdinal(@this.unifiedSignin, obj.unifiedSignin);
        }
        
        /// <summary>
        /// Uses the same field order and tie-breaking as CompareEnvironments.
        /// </summary>
        internal static int CompareEnvironmentsFast(GnarAppLoadedEnvironment @this, GnarAppLoadedEnvironment objTemp, Unit unitVar) {
            int a = s.CompareOrdinal(@this.hostAppName, objTemp.hostAppName);
            if (a < 0) {
                return a;
            }
            else {
                if (a > 0) {
                    return a;
                }
            }
            int b = s.CompareOrdinal(@this.hostAppVersion, objTemp.hostAppVersion);
            if (b < 0) {
                return b;
            }
            else {
                if (b > 0) {
                    return b;
                }
            }
            int c = s.CompareOrdinal(@this.hostAppBitCapacity, objTemp.hostAppBitCapacity);
            if (c < 0) {
                return c;
            }
            else {
                if (c > 0) {
                    return c;
                }
            }
            int e;
            bool f = @this.isNewUnderlineEngine;
            bool k = objTemp.isNewUnderlineEngine;
            int m;
            if ((f ? 1 : 0) < (k ? 1 : 0)) {
                m = -1;
            }
            else {
                m = ((f ? 1 : 0) > (k ? 1 : 0) ? 1 : 0);
            }
            e = m;
            if (e < 0) {
                return e;
            }
            else {
                if (e > 0) {
                    return e;
                }
            }
            return s.CompareOrdinal(@this.unifiedSignin, objTemp.unifiedSignin);
        }
        
        /// <summary>
        /// Combines the hash codes of all six environment fields, taken in reverse of their
        /// constructor order, by repeated shift-and-add mixing.
        /// </summary>
        internal static int HashEnvironment(GnarAppLoadedEnvironment @this, Unit unitVar) {
            int a = 0;
            // This constant is added at every mixing step, so even an all-null record gives a
            // non-zero hash.
            int c = -1640531527;
            s b = @this.unifiedSignin;
            int e;
            // A null string adds 0 instead of throwing. String hash codes can differ between runs
            // on some runtimes, so the result should not be stored.
            if (!ReferenceEquals(b, null)) {
                e = b.GetHashCode();
            }
            else {
                e = 0;
            }
            // Each step computes a = constant + (fieldHash + (a << 6) + (a >> 2)). On the first
            // step a is 0, so a becomes the constant plus unifiedSignin's hash. The arithmetic
            // wraps on overflow unless checked arithmetic is enabled.
            a = c + (e + (((int)(a << 6)) + ((int)(a >> 2))));
            // The engine flag adds 1 when true and 0 when false before the same mixing.
            a = -1640531527 + ((@this.isNewUnderlineEngine ? 1 : 0) + (((int)(a << 6)) + ((int)(a >> 2))));
            int f = -1640531527;
            b = @this.hostAppBitCapacity;
            int k;
            if (!ReferenceEquals(b, null)) {
                k = b.GetHashCode();
            }
            else {
                k = 0;
            }
            // Mixes in hostAppBitCapacity; the result depends on the order in which fields are
            // combined.
            a = f + (k + (((int)(a << 6)) + ((int)(a >> 2))));
            int m = -1640531527;
            b = @this.hostAppVersion;
            int n;
            if (!ReferenceEquals(b, null)) {
                n = b.GetHashCode();
            }
            else {
                n = 0;
            }
            // Mixes in hostAppVersion.
            a = m + (n + (((int)(a << 6)) + ((int)(a >> 2))));
            int o = -1640531527;
            b = @this.hostAppName;
            int v;
            if (!ReferenceEquals(b, null)) {
                v = b.GetHashCode();
            }
            else {
                v = 0;
            }
            // Mixes in hostAppName.
            a = o + (v + (((int)(a << 6)) + ((int)(a >> 2))));
            int x = -1640531527;
            b = @this.osBitCapacity;
            int y;
            if (!ReferenceEquals(b, null)) {
                y = b.GetHashCode();
            }
            else {
                y = 0;
            }
            // Mixes in osBitCapacity, a field the comparison methods leave out.
            a = x + (y + (((int)(a << 6)) + ((int)(a >> 2))));
            int z = -1640531527;
            b = @this.fullWindowsVersion;
            int cd;
            if (!ReferenceEquals(b, null)) {
                cd = b.GetHashCode();
            }
            else {
                cd = 0;
            }
            // fullWindowsVersion is mixed in last.
            a = z + (cd + (((int)(a << 6)) + ((int)(a >> 2))));
            return a;
        }
        
        /// <summary>
        /// Orders order options by type, manuallyChangedProofitOrder, defaultPosition,
        /// currentPosition and then bestGuessPosition, returning at the first ordinal difference.
        /// categoryGroup is not compared.
        /// </summary>
        internal static int CompareProofitOrderOptions(ProofitOrderOptions @this, ProofitOrderOptions obj, Unit unitVar) {
            int a;
            // A null type sorts before any non-null type, following CompareOrdinal.
            a = s.CompareOrdinal(@this.type, obj.type);
            if (a < 0) {
                return a;
            }
            else {
                if (a > 0) {
                    return a;
                }
            }
            int c = s.CompareOrdinal(@this.manuallyChangedProofitOrder, obj.manuallyChangedProofitOrder);
            if (c < 0) {
                return c;
            }
            else {
                if (c > 0) {
                    return c;
                }
            }
            int e = s.CompareOrdinal(@this.defaultPosition, obj.defaultPosition);
            if (e < 0) {
                return e;
            }
            else {
                if (e > 0) {
                    return e;
                }
            }
            int f = s.CompareOrdinal(@this.currentPosition, obj.currentPosition);
            if (f < 0) {
                return f;
            }
            else {
                if (f > 0) {
                    return f;
                }
            }
            // The final key's raw CompareOrdinal result is returned, so only its sign carries
            // meaning.
            return s.CompareOrdinal(@this.bestGuessPosition, obj.bestGuessPosition);
        }
        
        /// <summary>
        /// Uses the same key order and return rules as CompareProofitOrderOptions.
        /// </summary>
        internal static int CompareProofitOrderOptionsFast(ProofitOrderOptions @this, ProofitOrderOptions objTemp, Unit unitVar) {
            int a = s.CompareOrdinal(@this.type, objTemp.type);
            if (a < 0) {
                return a;
            }
            else {
                if (a > 0) {
                    return a;
                }
            }
            int b = s.CompareOrdinal(@this.manuallyChangedProofitOrder, objTemp.manuallyChangedProofitOrder);
            if (b < 0) {
                return b;
            }
            else {
                if (b > 0) {
                    return b;
                }
            }
            int c = s.CompareOrdinal(@this.defaultPosition, objTemp.defaultPosition);
            if (c < 0) {
                return c;
            }
            else {
                if (c > 0) {
                    return c;
                }
            }
            int e = s.CompareOrdinal(@this.currentPosition, objTemp.currentPosition);
            if (e < 0) {
                return e;
            }
            else {
                if (e > 0) {
                    return e;
                }
            }
            return s.CompareOrdinal(@this.bestGuessPosition, objTemp.bestGuessPosition);
        }
        
        /// <summary>
        /// Mixes the hash codes of six string fields, from bestGuessPosition to categoryGroup, with
        /// the same constant and shift-and-add step as HashEnvironment.
        /// </summary>
        internal static int HashProofitOrderOptions(ProofitOrderOptions @this, Unit unitVar) {
            int a = 0;
            int c = -1640531527;
            // bestGuessPosition goes in first, so with a starting at 0 the first value is the
            // constant plus its hash, or just the constant when it is null.
            s b = @this.bestGuessPosition;
            int e;
            if (!ReferenceEquals(b, null)) {
                e = b.GetHashCode();
            }
            else {
                e = 0;
            }
            a = c + (e + (((int)(a << 6)) + ((int)(a >> 2))));
            int f = -1640531527;
            b = @this.currentPosition;
            int k;
            if (!ReferenceEquals(b, null)) {
                k = b.GetHashCode();
            }
            else {
                k = 0;
            }
            a = f + (k + (((int)(a << 6)) + ((int)(a >> 2))));
            int m = -1640531527;
            b = @this.defaultPosition;
            int n;
            if (!ReferenceEquals(b, null)) {
                n = b.GetHashCode();
            }
            else {
                n = 0;
            }
            a = m + (n + (((int)(a << 6)) + ((int)(a >> 2))));
            int o = -1640531527;
            b = @this.manuallyChangedProofitOrder;
            int v;
            if (!ReferenceEquals(b, null)) {
                v = b.GetHashCode();
            }
            else {
                v = 0;
            }
            a = o + (v + (((int)(a << 6)) + ((int)(a >> 2))));
            int x = -1640531527;
            b = @this.type;
            int y;
            if (!ReferenceEquals(b, null)) {
                y = b.GetHashCode();
            }
            else {
                y = 0;
            }
            a = x + (y + (((int)(a << 6)) + ((int)(a >> 2))));
            int z = -1640531527;
            // categoryGroup is included in the hash even though the comparison methods do not use
            // it.
            b = @this.categoryGroup;
            int cd;
            if (!ReferenceEquals(b, null)) {
                cd = b.GetHashCode();
            }
            else {
                cd = 0;
            }
            a = z + (cd + (((int)(a << 6)) + ((int)(a >> 2))));
            return a;
        }
        
        /// <summary>
        /// Stores a new environment record in the tracking instance's reference cell, replacing any
        /// earlier one. The parameter order differs from the record's constructor order, so each
        /// argument is passed by name into its matching slot.
        /// </summary>
        internal static void InitializeAppLoadedEnvironment(OE @this, s unifiedSignin, s osBitCapacity, bool isNewUnderlineEngine, s hostAppVersion, s hostAppName, s hostAppBitCapacity, s fullWindowsVersion, Unit _arg3) {
            // Taking the cell itself, not its contents, means writing to it changes state that
            // other users of the instance can see.
            FSharpRef<FSharpOption<GnarAppLoadedEnvironment>> a = @this.appLoadedEnvironment;
            GnarAppLoadedEnvironment b = new GnarAppLoadedEnvironment(fullWindowsVersion, osBitCapacity, hostAppName, hostAppVersion, hostAppBitCapacity, isNewUnderlineEngine, unifiedSignin);
            // The value is wrapped in Some, so SetUnderlineEngine will update this record from now
            // on.
            a.contents = new FSharpOption<GnarAppLoadedEnvironment>(b);
        }
        
        /// <summary>
        /// Replaces the engine flag in the stored environment, if there is one. If the cell still
        /// holds None, Option.map leaves it None, so this call does nothing before
        /// InitializeAppLoadedEnvironment.
        /// </summary>
        internal static void SetUnderlineEngine(OE @this, bool isNewUE, Unit _arg4) {
            // Reads the current contents and writes a mapped copy back; this is not atomic with
            // respect to other writers of the same cell.
            @this.appLoadedEnvironment.contents = OptionModule.Map<GnarAppLoadedEnvironment, GnarAppLoadedEnvironment>(new UnderlineEngineUpdater(isNewUE), @this.appLoadedEnvironment.Value);
        }
        
        /// <summary>
        /// Turns a brand-tone label into a one-element list keyed "brandTone". EmojiNameJson uses
        /// it.
        /// </summary>
        internal static FSharpList<otp> BrandToneToJsonPairs(OE @this, Elvera.AddIn.Interfaces.ToneDetector.BrandToneLabel x) {
            // The label's text comes from the tracking instance; if that text is null, the value
            // below becomes JSON null.
            s a = @this.toBrandTone(x);
            string c = "brandTone";
            jv e;
            if (ReferenceEquals(a, null)) {
                e = jv.Null;
            }
            else {
                e = jv.NewString(a);
            }
            return FSharpList<otp>.Cons(new otp(c, e), FSharpList<otp>.Empty);
        }
        
        /// <summary>
        /// Pairs a key with a string value, using JsonValue.Null for a null value. The key itself
        /// is used as given, even if it is null.
        /// </summary>
        internal static otp MakeStringPair(s k, s v) {
            string b = k;
            jv c;
            // Example: ("mutedCategory", "Style") gives a pair holding the string "Style", and
            // ("mutedCategory", null) gives a pair holding JSON null.
            if (ReferenceEquals(v, null)) {
                c = jv.Null;
            }
            else {
                c = jv.NewString(v);
            }
            return new otp(b, c);
        }
    }
}
