/*
 * GameState's Value returns the state itself, so any class deriving from GameState meets these
 * interfaces just by declaring one, and can then be looked up by its interface and pushed.
 */
using BriviVan;

namespace PuzzleDrop
{
    // Each screen registers itself as a service under its own interface.
    public interface IWelcomeState
    {
        GameState Value { get; }
    }

    public interface IStartMenuState
    {
        GameState Value { get; }
    }

    public interface IAboutUsState
    {
        GameState Value { get; }
    }

    public interface ILoadingState
    {
        GameState Value { get; }
    }

    public interface ISureExitState
    {
        GameState Value { get; }
    }

    public interface IThanksPlayingState
    {
        GameState Value { get; }
    }

    public interface IPlayState
    {
        GameState Value { get; }
    }
}
