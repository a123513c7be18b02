using UnityEngine;

// The spots of each spawn id.
public class dest_positions : MonoBehaviour {
	public class_of_trans[] array_class_of_trans;
}

[System.Serializable]
public class class_of_trans {
	public Transform[] trasn;
}
