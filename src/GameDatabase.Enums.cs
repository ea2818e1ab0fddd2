// AttackZip.cs has "using GameDatabase.Enums;"; the names it uses from there are global, so the
// namespace is only declared.
namespace GameDatabase.Enums
{
}
