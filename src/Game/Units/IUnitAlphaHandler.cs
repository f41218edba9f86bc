/*
 * Callbacks for parts that follow a unit's alpha fade: the current value, plus start and end
 * notices.
 */
namespace Assets.Classes.Game.Units
{
	public interface IUnitAlphaHandler
	{
		void SetAlpha(float a);
		void OnAlphaAnimationStarted();
		void OnAlphaAnimationCompleted();
	}
}
