// Stand-in for the package Prism (Prism.Events, not served here): identifies one subscription.
using System;

namespace Prism.Events
{
    public sealed class SubscriptionToken : IEquatable<SubscriptionToken>
    {
        private readonly Guid _token = Guid.NewGuid();

        public bool Equals(SubscriptionToken other) => other != null && _token == other._token;

        public override bool Equals(object obj) => Equals(obj as SubscriptionToken);

        public override int GetHashCode() => _token.GetHashCode();
    }
}
