/*
 * Merges every SkinnedMeshRenderer under this object into one skinned renderer on it at start-up.
 * Each source contributes its mesh moved into this object's space, its bones, its bone weights
 * with offset indices and its main texture, then its GameObject is destroyed. The textures are
 * packed into one atlas, the merged UVs are remapped into each source's rectangle, and a Diffuse
 * material shows the atlas.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinnedMeshCombiner : MonoBehaviour {


	void Start() {
		SkinnedMeshRenderer[] smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
		List<Transform> bones = new List<Transform>();
		List<BoneWeight> boneWeights = new List<BoneWeight>();
		List<CombineInstance> combineInstances = new List<CombineInstance>();
		List<Texture2D> textures = new List<Texture2D>();

		// calculate size of array beforehand for efficiency
		int vertexSum = 0;
		foreach (SkinnedMeshRenderer smr in smrs) {
			vertexSum += smr.sharedMesh.subMeshCount;
		}
		int[] vertexCount = new int[vertexSum];

		// populate lists
		int boneOffset = 0;
		for (int i = 0; i < smrs.Length; i++) {
			SkinnedMeshRenderer smr = smrs[i];
			BoneWeight[] meshBoneweight = smr.sharedMesh.boneWeights;
			foreach (BoneWeight bw in meshBoneweight) {
				BoneWeight newbw = bw;
				// Bone lists are concatenated, so indices shift by the bones of earlier renderers,
				// e.g. with 20 bones before, index 3 becomes 23.
				newbw.boneIndex0 += boneOffset;
				newbw.boneIndex1 += boneOffset;
				newbw.boneIndex2 += boneOffset;
				newbw.boneIndex3 += boneOffset;
				boneWeights.Add(newbw);
			}
			boneOffset += smr.bones.Length;
			Transform[] meshBones = smr.bones;
			foreach (Transform bone in meshBones) {
				bones.Add(bone);
			}
			if (smr.material.mainTexture != null) {
				textures.Add(smr.GetComponent<Renderer>().material.mainTexture as Texture2D);
			} else {
				// une place blanche dans l'atlas, pour que les rects suivent les renderers
				textures.Add(Texture2D.whiteTexture);
			}
			CombineInstance combineInstance = new CombineInstance();
			combineInstance.mesh = smr.sharedMesh;
			vertexCount[i] = combineInstance.mesh.vertexCount;
			// le maillage fusionne est dans le repere de ce renderer, comme ses poses de liaison
			combineInstance.transform = transform.worldToLocalMatrix * smr.transform.localToWorldMatrix;
			combineInstances.Add(combineInstance);
			// Destroy takes effect only after the current frame's update, so the rest of Start
			// still runs with these objects present.
			Destroy(smr.gameObject);
		}

		// set up bind poses
		List<Matrix4x4> bindPoses = new List<Matrix4x4>();
		for (int i = 0; i < bones.Count; i++) {
			// Each bind pose maps this object's space into the bone's space, matching the combine
			// matrices above.
			bindPoses.Add(bones[i].worldToLocalMatrix * transform.localToWorldMatrix);
		}

		// create combined skinned mesh renderer
		SkinnedMeshRenderer smRenderer = gameObject.AddComponent<SkinnedMeshRenderer>();
		smRenderer.sharedMesh = new Mesh();
		// Submeshes are merged into one and each instance's matrix is applied.
		smRenderer.sharedMesh.CombineMeshes(combineInstances.ToArray(), true, true);

		// combine textures
		Texture2D totalTexture = new Texture2D(128, 128);
		// PackTextures grows the 128×128 start texture as needed and returns one rect per source
		// texture, in 0–1 UV units and in source order.
		Rect[] rects = totalTexture.PackTextures(textures.ToArray(), 0);
		Vector2[] uv = smRenderer.sharedMesh.uv;
		Vector2[] uv2 = new Vector2[uv.Length];
		int vertexIndex = 0, arrayOffset = 0;
		// Merged vertices follow renderer order, so a running offset finds each vertex's rect:
		// with counts 100 and 50, vertices 0–99 use rect 0, the index moves on at i = 99, and
		// 100–149 use rect 1.
		for (int i = 0; i < uv2.Length; i++) {
			uv2[i].x = Mathf.Lerp(rects[vertexIndex].xMin, rects[vertexIndex].xMax, uv[i].x);
			uv2[i].y = Mathf.Lerp(rects[vertexIndex].yMin, rects[vertexIndex].yMax, uv[i].y);

			// increment vertexindex + arrayoffset after submitting all faces
			if (i + 1 >= vertexCount[vertexIndex] + arrayOffset) {
				arrayOffset += vertexCount[vertexIndex];
				vertexIndex++;
			}
		}
		Material newMaterial = new Material(Shader.Find("Diffuse"));
		newMaterial.mainTexture = totalTexture;

		// assign everything necessary to combined mesh
		smRenderer.sharedMesh.uv = uv2;
		smRenderer.sharedMaterial = newMaterial;
		smRenderer.bones = bones.ToArray();
		smRenderer.sharedMesh.boneWeights = boneWeights.ToArray();
		smRenderer.sharedMesh.bindposes = bindPoses.ToArray();
		smRenderer.sharedMesh.RecalculateBounds();
	}

}
