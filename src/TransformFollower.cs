/*
 * Each frame, moves the follow transform to 0.9 world units below the lead transform. The
 * component keeps itself enabled only while both transforms are set, checking again in Start and
 * whenever either property is assigned.
 */
using UnityEngine;

public class TransformFollower : MonoBehaviour
{
	[SerializeField]
	private Transform _leadTransform;

	public Transform LeadTransform {
		get { return this._leadTransform; }
		set {
			this._leadTransform = value;
			this.UpdateEnabled();
		}
	}

	[SerializeField]
	private Transform _followTransform;

	public Transform FollowTransform {
		get { return this._followTransform; }
		set {
			this._followTransform = value;
			this.UpdateEnabled();
		}
	}

	// Use this for initialization
	void Start ()
	{
		this.UpdateEnabled();
	}
	
	// Update is called once per frame
	void Update () {
		this.FollowTransform.position = this.LeadTransform.position + 0.9f*Vector3.down;
	}

	private void UpdateEnabled()
	{
		// Disabling stops Update, which reads both transforms every frame.
		this.enabled = (this.LeadTransform != null) && (this.FollowTransform != null);

	}
}
