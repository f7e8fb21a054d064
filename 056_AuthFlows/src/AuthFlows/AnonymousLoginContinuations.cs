/*
 * Turns an anonymous-credentials user lookup into an F# async that yields an AuthResult over
 * AuthDetailsEx, and turns off C# warning CS0472 for this file. AnonymousAuthWorkflow holds an
 * AuthClient and the credentials, starts getUserOrAnonymous when it is invoked with unit, and
 * hands that async to BindAuthResult. BindAuthResult uses AsyncPrimitives.Bind to run the lookup,
 * pass its Result to MapAuthDetailsToEx, and then run whatever async the mapper returns on the
 * same activation. The mapper picks one of three outcomes and wraps it in a ReturnAuth function
 * object, which gives the ready value to the continuation. MapAuthDetailsToExAlt and
 * BindAuthResultAlt do the same mapping and binding, and OAuthLoginStep stores a client, OAuth
 * details and a client version string.
 */
#pragma warning disable 0472
namespace AuthFlows {
  /// <summary>Defines the <see cref="AnonymousLoginContinuations" />.</summary>
  internal static partial class AnonymousLoginContinuations {
    /// <summary>Defines the <see cref="MapAuthDetailsToEx" />.</summary>
    internal sealed partial class MapAuthDetailsToEx : global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>, global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>> {
      /// <summary>The Invoke.</summary>
      /// <param name="userResult">The result of the user lookup.</param>
      /// <returns>The mapped authentication result.</returns>
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>> Invoke(global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception> userResult) {
        // Locals are declared up front and filled in by the branch that runs, so each branch
        // writes authResult exactly once before returning.
        global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>.Error errorCase;
        global::System.Exception err;
        global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>> authResult;
        // The type test on the boxed union value picks the case: an Error case takes this branch,
        // and every other value goes to the Ok branch below.
        if ((object)userResult is global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>.Error) {
          errorCase = (global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>.Error)userResult;
          // The exception carried by the failed lookup is passed on unchanged, so callers see the
          // original error and its stack trace.
          err = errorCase.Item;
          // Only an exception from the lookup becomes a Failure; a status error reported by the
          // service is handled below as a Success.
          authResult = global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>.NewFailure(err);
          // The result is already computed, so the async only needs to deliver it;
          // ReturnAuthFailure calls OnSuccess on the activation with this value and does no
          // further work.
          return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>(new global::AuthFlows.AnonymousLoginContinuations.ReturnAuthFailure(authResult));
        }
        else {
          // In this branch userResult is the Ok case, so the cast relies on the Result union
          // having just the Error and Ok cases.
          global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>.Ok okCase = (global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>.Ok)userResult;
          // The payload is the auth status, which is itself a union holding either a status error
          // or a logged-in tuple of AuthDetails and AuthUserData.
          global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>> authStatus = okCase.Item;
          global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>.AuthStatusError statusErrorCase;
          global::Elvera.Auth.Interfaces.AuthStatusError status;
          // Only the two status cases are told apart: AuthStatusError is tested here, and anything
          // else is cast to AuthLoggedIn in the else branch.
          if ((object)authStatus is global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>.AuthStatusError) {
            statusErrorCase = (global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>.AuthStatusError)authStatus;
            // The status value is taken as it is, with no type change, because AuthStatusError
            // does not depend on the generic payload.
            status = statusErrorCase.item;
            // The status error is moved from the tuple-typed AuthStatusInternal to the
            // AuthDetailsEx-typed one and wrapped in Success, so the caller reads it as a
            // completed lookup whose status says why no user was logged in.
            authResult = global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>.NewSuccess(global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>.NewAuthStatusError(status));
            // ReturnAuthStatusError does the same as the other Return classes and only delivers
            // the prepared Success through the activation.
            return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>(new global::AuthFlows.AnonymousLoginContinuations.ReturnAuthStatusError(authResult));
          }
          else {
            // The cast assumes that an Ok status that is not AuthStatusError is AuthLoggedIn; the
            // pair it holds is read from the item field.
            global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>.AuthLoggedIn loggedInCase = (global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>.AuthLoggedIn)authStatus;
            // Item2 of the logged-in tuple is the user data and Item1 is the auth details; the
            // AuthDetailsEx constructor below takes them in the order auth, then user data.
            global::Elvera.Auth.Data.AuthUserData userData = loggedInCase.item.Item2;
            global::Elvera.Auth.Interfaces.AuthDetails auth = loggedInCase.item.Item1;
            // Both parts are merged into one AuthDetailsEx, so later code gets the credentials and
            // the user record in a single value inside AuthLoggedIn, inside Success.
            authResult = global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>.NewSuccess(global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>.NewAuthLoggedIn(new global::Elvera.Auth.Interfaces.AuthDetailsEx(auth, userData)));
            // The logged-in result is delivered through ReturnAuthLoggedIn, which completes the
            // async with this value.
            return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>(new global::AuthFlows.AnonymousLoginContinuations.ReturnAuthLoggedIn(authResult));
          }
        }
      }
    }
    /// <summary>Defines the <see cref="BindAuthResult" />.</summary>
    [global::System.Serializable]
    internal sealed class BindAuthResult : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>, global::Microsoft.FSharp.Control.AsyncReturn> {
      /// <summary>
      /// Hidden from debugger variable windows. The lookup async whose Result is handed to the
      /// binder when Invoke runs.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>> computation;
      /// <summary>
      /// Hidden from debugger variable windows. The function that maps the lookup Result to the
      /// next async; in this file it is a MapAuthDetailsToEx instance.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>, global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>> binder;
      /// <summary>
      /// Only stores both values. Nothing runs until Invoke receives an activation, so one instance
      /// describes the chained work without starting it.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal BindAuthResult(global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>> computation, global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>, global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>> binder) {
        this.computation = computation;
        this.binder = binder;
      }
      /// <summary>The Invoke.</summary>
      /// <param name="ctxt">The async activation.</param>
      /// <returns>The <see cref="global::Microsoft.FSharp.Control.AsyncReturn"/>.</returns>
      public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>> ctxt) {
        // Bind runs computation on ctxt, calls binder with its Result, and then runs the returned
        // async with the same continuations, so an exception or a cancellation in either step
        // reaches ctxt.
        return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>, global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>>(ctxt, this.computation, this.binder);
      }
    }
    /// <summary>Defines the <see cref="AnonymousAuthWorkflow" />.</summary>
    [global::System.Serializable]
    internal sealed class AnonymousAuthWorkflow : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>> {
      /// <summary>
      /// Client used to start the user lookup each time Invoke runs.
      /// </summary>
      public global::Elvera.Auth.AuthApi.AuthClient authClient;
      /// <summary>
      /// Anonymous credentials passed as they are to getUserOrAnonymous.
      /// </summary>
      public global::Elvera.Auth.Interfaces.AnonymousAuthDetails auth;
      /// <summary>
      /// Captures the client and credentials; no lookup starts until Invoke is called.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal AnonymousAuthWorkflow(global::Elvera.Auth.AuthApi.AuthClient authClient, global::Elvera.Auth.Interfaces.AnonymousAuthDetails auth) {
        this.authClient = authClient;
        this.auth = auth;
      }
      /// <summary>The Invoke.</summary>
      /// <param name="unitVar">The unitVar<see cref="global::Microsoft.FSharp.Core.Unit"/>.</param>
      /// <returns>The authentication result computation.</returns>
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>> Invoke(global::Microsoft.FSharp.Core.Unit unitVar) {
        // getUserOrAnonymous is called on each Invoke and returns an async of Result; here it is
        // only bound into the chain below, not awaited.
        global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>> computation = this.authClient.getUserOrAnonymous(this.auth);
        // A new mapper instance is created per call; it has no fields, so every call maps a Result
        // in the same way.
        global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>, global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>> binder = new global::AuthFlows.AnonymousLoginContinuations.MapAuthDetailsToEx();
        // The bind step is wrapped with MakeAsync, so the workflow returns an async that runs the
        // lookup and the mapping when it is started, not at this point.
        return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>(new global::AuthFlows.AnonymousLoginContinuations.BindAuthResult(computation, binder));
      }
    }
    /// <summary>Defines the <see cref="ReturnAuthFailure" />.</summary>
    [global::System.Serializable]
    internal sealed class ReturnAuthFailure : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>, global::Microsoft.FSharp.Control.AsyncReturn> {
      /// <summary>
      /// Hidden from debugger variable windows. A Failure result built by the mapper when the
      /// lookup returned Error.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>> value;
      /// <summary>
      /// Keeps the finished result so that Invoke can deliver it later on the activation it is
      /// given.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal ReturnAuthFailure(global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>> value) {
        this.value = value;
      }
      /// <summary>The Invoke.</summary>
      /// <param name="ctxt">The async activation.</param>
      /// <returns>The <see cref="global::Microsoft.FSharp.Control.AsyncReturn"/>.</returns>
      public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>> ctxt) {
        // Completes the async at once with the stored Failure through the success continuation, so
        // the failure arrives as a value and is not raised as an exception.
        return ctxt.OnSuccess(this.value);
      }
    }
    /// <summary>Defines the <see cref="ReturnAuthStatusError" />.</summary>
    [global::System.Serializable]
    internal sealed class ReturnAuthStatusError : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>, global::Microsoft.FSharp.Control.AsyncReturn> {
      /// <summary>
      /// Hidden from debugger variable windows. A Success holding AuthStatusError, built when the
      /// service reported a status error.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>> value;
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal ReturnAuthStatusError(global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>> value) {
        this.value = value;
      }
      /// <summary>The Invoke.</summary>
      /// <param name="ctxt">The async activation.</param>
      /// <returns>The <see cref="global::Microsoft.FSharp.Control.AsyncReturn"/>.</returns>
      public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>> ctxt) {
        // Delivers the stored result straight to the success continuation; the body matches the
        // other Return classes and only the value stored differs.
        return ctxt.OnSuccess(this.value);
      }
    }
    /// <summary>Defines the <see cref="ReturnAuthLoggedIn" />.</summary>
    [global::System.Serializable]
    internal sealed class ReturnAuthLoggedIn : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>, global::Microsoft.FSharp.Control.AsyncReturn> {
      /// <summary>
      /// Hidden from debugger variable windows. A Success holding AuthLoggedIn with the merged
      /// AuthDetailsEx.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>> value;
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal ReturnAuthLoggedIn(global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>> value) {
        this.value = value;
      }
      /// <summary>The Invoke.</summary>
      /// <param name="ctxt">The async activation.</param>
      /// <returns>The <see cref="global::Microsoft.FSharp.Control.AsyncReturn"/>.</returns>
      public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>> ctxt) {
        // Hands the logged-in result to the continuation and ends this step of the async.
        return ctxt.OnSuccess(this.value);
      }
    }
    /// <summary>Defines the <see cref="MapAuthDetailsToExAlt" />.</summary>
    [global::System.Serializable]
    internal sealed class MapAuthDetailsToExAlt : global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>, global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>> {
      /// <summary>
      /// Takes no arguments and stores nothing, so any instance behaves the same way as any other.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal MapAuthDetailsToExAlt() {
      }
      /// <summary>The Invoke.</summary>
      /// <param name="userResult">The result of the user lookup.</param>
      /// <returns>The mapped authentication result.</returns>
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>> Invoke(global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception> userResult) {
        // Follows the same three-way mapping as MapAuthDetailsToEx: an Error becomes Failure, a
        // status error becomes a Success carrying that status, and a logged-in pair becomes a
        // Success carrying AuthDetailsEx.
        global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>.Error errorCase;
        global::System.Exception err;
        global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>> authResult;
        // The Error case is tested first; every other value is treated as Ok in the else branch.
        if ((object)userResult is global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>.Error) {
          errorCase = (global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>.Error)userResult;
          err = errorCase.Item;
          // The lookup exception is wrapped unchanged as a Failure and given to ReturnAuthFailure.
          authResult = global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>.NewFailure(err);
          return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>(new global::AuthFlows.AnonymousLoginContinuations.ReturnAuthFailure(authResult));
        }
        else {
          global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>.Ok okCase = (global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>.Ok)userResult;
          global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>> authStatus = okCase.Item;
          global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>.AuthStatusError statusErrorCase;
          global::Elvera.Auth.Interfaces.AuthStatusError status;
          // A status error stays a Success here, so callers must check the inner status and not
          // only Success or Failure.
          if ((object)authStatus is global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>.AuthStatusError) {
            statusErrorCase = (global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>.AuthStatusError)authStatus;
            status = statusErrorCase.item;
            // The status error is moved to the AuthDetailsEx-typed status union without any change
            // to the status itself.
            authResult = global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>.NewSuccess(global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>.NewAuthStatusError(status));
            return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>(new global::AuthFlows.AnonymousLoginContinuations.ReturnAuthStatusError(authResult));
          }
          else {
            // Any Ok status that is not AuthStatusError is cast to AuthLoggedIn, so the status
            // union is expected to have just these two cases.
            global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>.AuthLoggedIn loggedInCase = (global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>.AuthLoggedIn)authStatus;
            global::Elvera.Auth.Data.AuthUserData userData = loggedInCase.item.Item2;
            global::Elvera.Auth.Interfaces.AuthDetails auth = loggedInCase.item.Item1;
            // Item1 of the tuple, the auth details, and Item2, the user data, are combined into
            // one AuthDetailsEx inside Success.
            authResult = global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>.NewSuccess(global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>.NewAuthLoggedIn(new global::Elvera.Auth.Interfaces.AuthDetailsEx(auth, userData)));
            return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>(new global::AuthFlows.AnonymousLoginContinuations.ReturnAuthLoggedIn(authResult));
          }
        }
      }
    }
    /// <summary>Defines the <see cref="BindAuthResultAlt" />.</summary>
    [global::System.Serializable]
    internal sealed class BindAuthResultAlt : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>, global::Microsoft.FSharp.Control.AsyncReturn> {
      /// <summary>
      /// Hidden from debugger variable windows. The lookup async that Invoke binds on its
      /// activation.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>> computation;
      /// <summary>
      /// Hidden from debugger variable windows. The mapper applied to the lookup Result.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>, global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>> binder;
      /// <summary>
      /// Only stores the two values; the work starts when Invoke runs the bind.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal BindAuthResultAlt(global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>> computation,
          global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>, global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>>
              binder) {
        this.computation = computation;
        this.binder = binder;
      }
      /// <summary>The Invoke.</summary>
      /// <param name="ctxt">The async activation.</param>
      /// <returns>The <see cref="global::Microsoft.FSharp.Control.AsyncReturn"/>.</returns>
      public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>> ctxt) {
        // Same chaining as BindAuthResult: the lookup runs first, its Result goes to the binder,
        // and the mapped async finishes on the same activation.
        return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>, global::Elvera.Batteries.Errors.Result<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::System.Tuple<global::Elvera.Auth.Interfaces.AuthDetails, global::Elvera.Auth.Data.AuthUserData>>, global::System.Exception>>(ctxt, this.computation, this.binder);
      }
    }
    /// <summary>Defines the <see cref="OAuthLoginStep" />.</summary>
    [global::System.Serializable]
    internal sealed partial class OAuthLoginStep : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Elvera.Auth.Interfaces.AuthResult<global::Elvera.Auth.Interfaces.AuthStatusInternal<global::Elvera.Auth.Interfaces.AuthDetailsEx>>>> {
      /// <summary>
      /// Auth client kept for the OAuth step.
      /// </summary>
      public global::Elvera.Auth.AuthApi.AuthClient authClient;
      /// <summary>
      /// OAuth details captured when the step is created.
      /// </summary>
      public global::Elvera.Auth.Interfaces.OAuthDetails oauthDetails;
      /// <summary>
      /// Client version string stored with the step as it is given; no check is made here.
      /// </summary>
      public string clientVersion;
      /// <summary>
      /// Captures all three values in fields so that the step can be run later without the caller
      /// passing them again.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal OAuthLoginStep(global::Elvera.Auth.AuthApi.AuthClient authClient, global::Elvera.Auth.Interfaces.OAuthDetails oauthDetails, string clientVersion) {
        this.authClient = authClient;
        this.oauthDetails = oauthDetails;
        this.clientVersion = clientVersion;
      }
    }
  }
}
