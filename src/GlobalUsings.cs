global using PigAnimation;

// LittlePig.5.cs names this namespace; nothing in it is used.
namespace Cute { }
