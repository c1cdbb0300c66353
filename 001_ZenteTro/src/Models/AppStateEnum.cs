/*
 * Enum with two states, Running and Sleep; Running is 0, the default.
 */
namespace ZenteTro.Models
{
    public enum AppStateEnum
    {
        Running,
        Sleep
    }
}
