// Stand-in for the DOTween tweening library: two scripts only name its namespaces. Compiled into
// src/Game.csproj, since an empty namespace exists only in the project that declares it.
namespace DG.Tweening.Core.Easing
{
}
