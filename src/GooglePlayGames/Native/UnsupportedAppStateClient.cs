/*
 * Implements AppStateClient as a stub: loading or updating state for any slot throws
 * NotImplementedException carrying the message given at construction.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames.Native {
    internal class UnsupportedAppStateClient : AppStateClient {
        private readonly string mMessage;

        internal UnsupportedAppStateClient(string message) {
            // The message is stored once and reused by both methods, so each failure reports the
            // same reason.
            mMessage = Misc.CheckNotNull(message);
        }

        public void LoadState(int slot, OnStateLoadedListener listener) {
            throw new NotImplementedException(mMessage);
        }

        public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener) {
            throw new NotImplementedException(mMessage);
        }
    }
}
