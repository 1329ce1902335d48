// Stand-in for the Firebase Instance ID SDK for Unity (Firebase.InstanceId): there is no Firebase
// service here; the instance id is made once on this machine (per process), as the SDK makes one per install.
using System;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Firebase.InstanceId
{
    public sealed class FirebaseInstanceId
    {
        private string id;

        public static FirebaseInstanceId DefaultInstance { get; } = new FirebaseInstanceId();

        public Task<string> GetIdAsync()
        {
            if (id == null)
                id = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16))
                    .Replace('+', '-').Replace('/', '_').TrimEnd('=');
            return Task.FromResult(id);
        }
    }
}
