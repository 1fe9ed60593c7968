/// <summary>
/// Callbacks a receiver implements, each taking one string, for attack, skill and sound events.
/// </summary>
public interface IAnimationEventReceiver
{
	void StartAttack (string param);

	void StopAttack (string param);

	void CanAttack (string param);

	void StartSkill (string param);

	void StartPlaySFX (string param);
}
