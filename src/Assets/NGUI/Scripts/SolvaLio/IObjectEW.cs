using UnityEngine;

public class IObjectEW : MonoBehaviour
{
	private Transform _thisTransform;

	// enemies (EnemyController) keep this kind; attackers and the player override it
	public virtual OBJECT_TYPE_EW ObjectType {
		get {
			return OBJECT_TYPE_EW.OBJ_ENEMY;
		}
	}

	public Transform ThisTransform {
		get {
			if (_thisTransform == null) {
				_thisTransform = transform;
			}
			return _thisTransform;
		}
	}

	protected virtual void Awake ()
	{
		_thisTransform = transform;
	}

	// may this object (an attacker: its owner) hurt an object of that kind
	public bool CanCollisionWith (OBJECT_TYPE_EW type)
	{
		Attacker attacker = this as Attacker;
		IObjectEW owner = attacker != null ? attacker.Owner : this;
		return owner != null && type != owner.ObjectType;
	}
}
