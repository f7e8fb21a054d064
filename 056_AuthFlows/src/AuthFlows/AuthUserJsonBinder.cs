using System;
using System.Diagnostics;
using Elvera.Auth.Data;
using Elvera.Batteries.Errors;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace AuthFlows
{
    /// <summary>
    /// The rest of AuthUserData.jsonReader, once the user's "id" is read: the user's fields from the
    /// same JSON object, with the session's tokens (which come from cookies, not from the body) and
    /// the special groups turned into flags. "anonymous" and "type" are required; a missing flag is
    /// false, a missing list is empty, and a missing or null optional field is None.
    /// </summary>
    [Serializable]
    internal sealed class AuthUserJsonBinder : FSharpFunc<string, JsonReader<AuthUserData>>
    {
        public SpecialGroups specialGroups;
        public string authToken;
        public FSharpOption<string> csrfToken;
        public FSharpOption<string> tdiToken;

        [DebuggerNonUserCode]
        internal AuthUserJsonBinder(SpecialGroups specialGroups, string authToken, FSharpOption<string> csrfToken, FSharpOption<string> tdiToken)
        {
            this.specialGroups = specialGroups;
            this.authToken = authToken;
            this.csrfToken = csrfToken;
            this.tdiToken = tdiToken;
        }

        public override JsonReader<AuthUserData> Invoke(string id)
        {
            return JsonReader<AuthUserData>.NewJsonReader(FSharpFunc<JsonValue, Result<AuthUserData, JsonError>>.FromConverter(json => this.Read(id, json)));
        }

        private Result<AuthUserData, JsonError> Read(string id, JsonValue json)
        {
            JsonError error = null;
            if (!TryRead(JsonR.field("anonymous", JsonR.Weak.@bool), json, ref error, out bool anonymous)
                || !TryRead(JsonR.field("type", JsonR.@string), json, ref error, out string type)
                || !TryRead(JsonR.orDefault(false, JsonR.field("confirmed", JsonR.Weak.@bool)), json, ref error, out bool confirmed)
                || !TryRead(JsonR.orDefault(false, JsonR.field("disabled", JsonR.Weak.@bool)), json, ref error, out bool disabled)
                || !TryRead(JsonR.orDefault(false, JsonR.field("freemium", JsonR.Weak.@bool)), json, ref error, out bool freemium)
                || !TryRead(JsonR.optOptionField("trial", JsonR.Weak.@bool), json, ref error, out FSharpOption<bool> trial)
                || !TryRead(JsonR.optOptionField("email", JsonR.@string), json, ref error, out FSharpOption<string> email)
                || !TryRead(JsonR.optOptionField("loginType", JsonR.@string), json, ref error, out FSharpOption<string> loginType)
                || !TryRead(JsonR.optOptionField("groups", JsonR.listOf(JsonR.@string)), json, ref error, out FSharpOption<FSharpList<string>> groups)
                || !TryRead(JsonR.optOptionField("settings", Settings.jsonReader), json, ref error, out FSharpOption<Settings> settings)
                || !TryRead(JsonR.optOptionField("institutionInfo", InstitutionInfo.jsonReader), json, ref error, out FSharpOption<InstitutionInfo> institutionInfo)
                || !TryRead(JsonR.optOptionField("editorFeatures", EditorFeatures.jsonReader), json, ref error, out FSharpOption<EditorFeatures> editorFeatures)
                || !TryRead(JsonR.optOptionField("managedModeInfo", Elvera.Auth.Interfaces.AuthEDC.jsonReader), json, ref error, out FSharpOption<Elvera.Auth.Interfaces.AuthEDC> managedModeInfo))
            {
                return Result<AuthUserData, JsonError>.NewError(error);
            }
            FSharpList<string> groupList = groups == null ? FSharpList<string>.Empty : groups.Value;
            return Result<AuthUserData, JsonError>.NewOk(new AuthUserData(id, anonymous,
                string.Equals(type, "Premium", StringComparison.OrdinalIgnoreCase) ? AuthUserType.Premium : AuthUserType.Free,
                confirmed, disabled, freemium, trial, email, loginType, this.authToken, this.csrfToken, this.tdiToken,
                ListModule.Contains(this.specialGroups.Freemium, groupList),
                ListModule.Contains(this.specialGroups.Freebie, groupList),
                ListModule.Contains(this.specialGroups.Claimed, groupList),
                settings, institutionInfo,
                editorFeatures == null ? new EditorFeatures(false, false, false) : editorFeatures.Value,
                managedModeInfo));
        }

        /// <summary>Runs the reader on json; on its error, keeps the error and gives false.</summary>
        internal static bool TryRead<T>(JsonReader<T> reader, JsonValue json, ref JsonError error, out T value)
        {
            Result<T, JsonError> result = JsonReader.run(reader, json);
            if (result is Result<T, JsonError>.Error failed)
            {
                error = failed.Item;
                value = default(T);
                return false;
            }
            value = ((Result<T, JsonError>.Ok) result).Item;
            return true;
        }
    }
}
