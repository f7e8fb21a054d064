/*
 * Defines the value-type messages for the inbound connector calls: the result of
 * GetDocumentRevisionState and the requests for MouseDidEnterCard, MouseDidLeaveCard and
 * CardDidClose, each of which carries a single id. Each struct copies its primary-constructor
 * parameters into init-only properties, and an attribute fixes each property's JSON name. Each
 * struct also writes its record-like members by hand: ToString goes through a private PrintMembers
 * helper, == and != defer to the typed Equals, and GetHashCode and Deconstruct cover the same
 * properties. The three card structs have identical bodies, so any change in behaviour has to be
 * made in all three.
 */
namespace Elvera.WebUI.ConnectorHostInbound;

/// <summary>
/// In default(GetDocumentRevisionStateResponse), DocumentId is null and Revision is 0. ToString,
/// Equals and GetHashCode all handle the null id.
/// </summary>
public readonly struct GetDocumentRevisionStateResponse(
    string DocumentId,
    int Revision,
    Elvera.WebUI.ConnectorHostShared.DocumentRevisionState State) :
    System.IEquatable<GetDocumentRevisionStateResponse>
{
    /// <summary>
    /// The attribute pins the JSON key to "documentID", with a capital ID, unlike the "cardId" keys
    /// below. It overrides any naming policy set in the serializer options, so renaming the
    /// property leaves the wire name unchanged.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("documentID")]
    public string DocumentId { get; init; } = DocumentId;

    [System.Text.Json.Serialization.JsonPropertyName("revision")]
    public int Revision { get; init; } = Revision;

    [System.Text.Json.Serialization.JsonPropertyName("state")]
    public Elvera.WebUI.ConnectorHostShared.DocumentRevisionState State { get; init; } = State;

    /// <summary>
    /// Produces record-style text such as GetDocumentRevisionStateResponse { DocumentId = d1,
    /// Revision = 3, State = ... }, where the State part comes from State's own ToString.
    /// PrintMembers always returns true, so the space before the closing brace is always written.
    /// </summary>
    public override string ToString()
    {
        System.Text.StringBuilder builder = new();
        builder.Append("GetDocumentRevisionStateResponse");
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(System.Text.StringBuilder builder)
    {
        builder.Append(nameof(DocumentId));
        builder.Append(" = ");
        // The cast selects Append(object), which appends nothing for null, so a default instance
        // prints "DocumentId = , ".
        builder.Append((object?)DocumentId);
        builder.Append(", ");
        builder.Append(nameof(Revision));
        builder.Append(" = ");
        builder.Append(Revision.ToString());
        builder.Append(", ");
        builder.Append(nameof(State));
        builder.Append(" = ");
        builder.Append(State.ToString());
        return true;
    }

    /// <summary>
    /// != negates ==, and == calls the typed Equals, so all three comparisons always agree.
    /// </summary>
    public static bool operator !=(GetDocumentRevisionStateResponse left, GetDocumentRevisionStateResponse right)
    {
        return !(left == right);
    }

    public static bool operator ==(GetDocumentRevisionStateResponse left, GetDocumentRevisionStateResponse right)
    {
        return left.Equals(right);
    }

    /// <summary>
    /// Combines the three hashes by multiplying and adding with -1521134295, and overflow wraps
    /// under unchecked arithmetic, the C# default. For example, a null DocumentId hashes to 0 and
    /// Revision 3 hashes to 3. That gives (0 * -1521134295 + 3) * -1521134295 = -4563402885, which
    /// wraps to -268435589 before State's hash is added.
    /// </summary>
    public override int GetHashCode()
    {
        return (((System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.DocumentId) * -1521134295) + System.Collections.Generic.EqualityComparer<int>.Default.GetHashCode(this.Revision)) * -1521134295) + System.Collections.Generic.EqualityComparer<Elvera.WebUI.ConnectorHostShared.DocumentRevisionState>.Default.GetHashCode(this.State);
    }

    /// <summary>
    /// Returns false for null and for every other type, so a boxed card request never matches.
    /// Otherwise it unboxes the value and defers to the typed Equals.
    /// </summary>
    public override bool Equals(object? obj)
    {
        return obj is GetDocumentRevisionStateResponse response && this.Equals(response);
    }

    /// <summary>
    /// The string comparison is ordinal, so ids that differ only in case are unequal, while two
    /// null ids count as equal.
    /// </summary>
    public bool Equals(GetDocumentRevisionStateResponse other)
    {
        return System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.DocumentId, other.DocumentId) && System.Collections.Generic.EqualityComparer<int>.Default.Equals(this.Revision, other.Revision) && System.Collections.Generic.EqualityComparer<Elvera.WebUI.ConnectorHostShared.DocumentRevisionState>.Default.Equals(this.State, other.State);
    }

    /// <summary>
    /// Lets callers write var (id, revision, state) = response; the out parameters follow the
    /// constructor's order.
    /// </summary>
    public void Deconstruct(out string DocumentId, out int Revision, out Elvera.WebUI.ConnectorHostShared.DocumentRevisionState State)
    {
        DocumentId = this.DocumentId;
        Revision = this.Revision;
        State = this.State;
    }
}

/// <summary>
/// The request passed to MouseDidEnterCard, whose only field is the card id, serialized under the
/// key "cardId".
/// </summary>
public readonly struct MouseDidEnterCardRequest(string CardId) :
    System.IEquatable<MouseDidEnterCardRequest>
{
    [System.Text.Json.Serialization.JsonPropertyName("cardId")]
    public string CardId { get; init; } = CardId;

    public override string ToString()
    {
        System.Text.StringBuilder builder = new();
        builder.Append("MouseDidEnterCardRequest");
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(System.Text.StringBuilder builder)
    {
        builder.Append(nameof(CardId));
        builder.Append(" = ");
        builder.Append((object?)CardId);
        return true;
    }

    public static bool operator !=(MouseDidEnterCardRequest left, MouseDidEnterCardRequest right)
    {
        return !(left == right);
    }

    public static bool operator ==(MouseDidEnterCardRequest left, MouseDidEnterCardRequest right)
    {
        return left.Equals(right);
    }

    public override int GetHashCode()
    {
        // The hash is the string hash of CardId, or 0 when it is null, so equal ids always give
        // equal hashes.
        return System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.CardId);
    }

    public override bool Equals(object? obj)
    {
        // Only another MouseDidEnterCardRequest can be equal; a MouseDidLeaveCardRequest with the
        // same CardId is not.
        return obj is MouseDidEnterCardRequest request && this.Equals(request);
    }

    public bool Equals(MouseDidEnterCardRequest other)
    {
        return System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.CardId, other.CardId);
    }

    public void Deconstruct(out string CardId)
    {
        CardId = this.CardId;
    }
}

/// <summary>
/// The same shape as MouseDidEnterCardRequest, passed to MouseDidLeaveCard.
/// </summary>
public readonly struct MouseDidLeaveCardRequest(string CardId) :
    System.IEquatable<MouseDidLeaveCardRequest>
{
    [System.Text.Json.Serialization.JsonPropertyName("cardId")]
    public string CardId { get; init; } = CardId;

    public override string ToString()
    {
        System.Text.StringBuilder builder = new();
        builder.Append("MouseDidLeaveCardRequest");
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(System.Text.StringBuilder builder)
    {
        builder.Append(nameof(CardId));
        builder.Append(" = ");
        builder.Append((object?)CardId);
        return true;
    }

    public static bool operator !=(MouseDidLeaveCardRequest left, MouseDidLeaveCardRequest right)
    {
        return !(left == right);
    }

    public static bool operator ==(MouseDidLeaveCardRequest left, MouseDidLeaveCardRequest right)
    {
        return left.Equals(right);
    }

    public override int GetHashCode()
    {
        return System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.CardId);
    }

    public override bool Equals(object? obj)
    {
        return obj is MouseDidLeaveCardRequest request && this.Equals(request);
    }

    public bool Equals(MouseDidLeaveCardRequest other)
    {
        return System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.CardId, other.CardId);
    }

    public void Deconstruct(out string CardId)
    {
        CardId = this.CardId;
    }
}

/// <summary>
/// The same shape again, passed to CardDidClose. Equality stays per type, so it never equals an
/// enter or leave request that has the same id.
/// </summary>
public readonly struct CardDidCloseRequest(string CardId) :
    System.IEquatable<CardDidCloseRequest>
{
    [System.Text.Json.Serialization.JsonPropertyName("cardId")]
    public string CardId { get; init; } = CardId;

    public override string ToString()
    {
        System.Text.StringBuilder builder = new();
        builder.Append("CardDidCloseRequest");
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(System.Text.StringBuilder builder)
    {
        builder.Append(nameof(CardId));
        builder.Append(" = ");
        builder.Append((object?)CardId);
        return true;
    }

    public static bool operator !=(CardDidCloseRequest left, CardDidCloseRequest right)
    {
        return !(left == right);
    }

    public static bool operator ==(CardDidCloseRequest left, CardDidCloseRequest right)
    {
        return left.Equals(right);
    }

    public override int GetHashCode()
    {
        return System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.CardId);
    }

    public override bool Equals(object? obj)
    {
        return obj is CardDidCloseRequest request && this.Equals(request);
    }

    public bool Equals(CardDidCloseRequest other)
    {
        return System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.CardId, other.CardId);
    }

    public void Deconstruct(out string CardId)
    {
        CardId = this.CardId;
    }
}
