/*
 * Stores a Quaternion's four components as data contract members so they can be serialized, and
 * rebuilds the Quaternion on demand; GetQuaternionList converts a whole list, keeping its order.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[DataContract]
class QuaternionSerializable {

	[DataMember]
	public float x;

	[DataMember]
	public float y;

	[DataMember]
	public float z;

	[DataMember]
	public float w;

	public QuaternionSerializable(Quaternion quaternion) {
		x = quaternion.x;
		y = quaternion.y;
		z = quaternion.z;
		w = quaternion.w;
	}

	public Quaternion ToQuaternion() {
		return new Quaternion(x,y,z,w);
	}

	public static List<Quaternion> GetQuaternionList(List<QuaternionSerializable> qs) {
		List<Quaternion> qu = new List<Quaternion>();
		foreach(QuaternionSerializable q in qs) {
			qu.Add(q.ToQuaternion());
		}
		return qu;
	}

}
