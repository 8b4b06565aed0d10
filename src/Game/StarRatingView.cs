/*
 * An empty MonoBehaviour component with no fields, state or behavior.
 */
using UnityEngine;

namespace Belsavel.Game
{
	public class StarRatingView : MonoBehaviour
	{
    }
}
