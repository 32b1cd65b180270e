    /*
     * Wraps a Java object of the class named in CLASS_NAME for use from C#. One constructor adopts
     * an existing native pointer, and the other asks the base wrapper to create a new Java
     * instance from a GoogleApiClient.
     */
    using Com.Google.Android.Gms.Common.Api;
    using Google.Developers;

    namespace Com.Google.Android.Gms.Games {

    
    public class Games_BaseGamesApiMethodImpl<R> : global::Google.Developers.JavaObjWrapper
        where R : Com.Google.Android.Gms.Common.Api.Result {
        private const string CLASS_NAME = "com/google/android/gms/games/Games$BaseGamesApiMethodImpl";

        public Games_BaseGamesApiMethodImpl(System.IntPtr ptr) : base(ptr) {
        }

        public Games_BaseGamesApiMethodImpl(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1) {
            CreateInstance(CLASS_NAME, new object[] { arg_GoogleApiClient_1 });
        }
    }
}
