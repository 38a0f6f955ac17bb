/*
 * An internal callback type that reports progress for an id and takes a completion callback.
 */
namespace GooglePlayGames
{
    using System;

    internal delegate void ReportProgress(String id, double progress, Action<bool> callback);
}
