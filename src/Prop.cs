/*
 * Marks a prop that Rolling pushes and spins while activeProp is set.
 */
using UnityEngine;

public class Prop : MonoBehaviour
{
	public bool activeProp;
}
