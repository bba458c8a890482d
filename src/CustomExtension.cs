/*
 * Static extension helpers for Unity types: a component-wise vector product, transform tree
 * traversal, position setters, GUI rectangle layout, named instantiation and delayed destruction.
 * Most tree helpers build a WorkOnGameObjectHandler closure and hand it to the preorder
 * DepthFirstSearch, which visits the start node and then each child subtree in sibling order. Each
 * closure captures the method's arguments or a result variable, so a value read after the search
 * reflects every node visited.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public static partial class CustomExtension {
	/// <summary>
	/// Callback for tree walks: depth grows by one per level, and index is the node's position
	/// among its siblings.
	/// </summary>
	public delegate void WorkOnGameObjectHandler (GameObject gObj, int depth, int index);
	
	#region DataType
	public static Vector3	MatchProduct		(this Vector3 u, Vector3 v )
	{
		// Multiplies component by component, so (1,2,3) with (4,5,6) gives (4,10,18).
		return new Vector3(u.x*v.x,u.y*v.y,u.z*v.z);
	}
	#endregion
	#region Tree
	public static void 	DepthFirstSearch	(this Transform node, WorkOnGameObjectHandler handler, int depth, int index )
	{
		if (node == null) { return; }
		// Preorder: a node is handled before its children. For root R with children A and B, and C
		// under A, the calls are R(0,0), A(1,0), C(2,0), B(1,1).
		handler(node.gameObject, depth, index);
		var count = node.childCount;
		for (var i = 0; i < count; i++)
		{
			var child = node.GetChild(i);
            DepthFirstSearch(child, handler, depth + 1, i);
        }
	}
	public static void 	DepthFirstSearch	(this Transform node, WorkOnGameObjectHandler handler )
	{
		// Starts at depth 0 and index 0, so the root itself is passed to the handler.
		DepthFirstSearch(node, handler, 0, 0);
	}
	public static void 	BreathFirstSearch	( this Transform root, WorkOnGameObjectHandler handler )
	{
		// Level order with a queue. The dictionary carries each node's depth, so a child gets its
		// parent's depth plus one.
		Queue<Transform>			nodeQueue	= new Queue<Transform>();
		nodeQueue.Enqueue(root);	Transform 	node 	= null;
		Dictionary<Transform,int> 	nodeDepthMap	= new Dictionary<Transform, int>();
		nodeDepthMap.Add(root, 0);
		// A null root is dequeued as null and ends the loop. The handler runs as each child is
		// enqueued, so the root itself is never passed to it, unlike in DepthFirstSearch.
		while ( nodeQueue.Count > 0 && (node=nodeQueue.Dequeue()) != null )
		{
			for (var i = 0; i < node.childCount; i++) { 
				var child = node.GetChild(i);	nodeQueue.Enqueue( child );
				var depth = nodeDepthMap[node]+1; nodeDepthMap.Add(child, depth);
				handler( child.gameObject, depth, i );
			}
		}
		nodeDepthMap = null;
	}
	
	public static void	SetDescendantCollider	(this Transform root, bool enable)
	{
		WorkOnGameObjectHandler	handler = delegate(GameObject gObj, int depth, int index) {
			// Objects without the component are skipped. The root is included because
			// DepthFirstSearch handles it too.
			if ( gObj.collider != null) {gObj.collider.enabled = enable;}
		};
		root.DepthFirstSearch(handler, 0, 0 );
	}
	public static void	PlayDescendantParticle	(this Transform root)
	{
		WorkOnGameObjectHandler	handler = delegate(GameObject gObj, int depth, int index) {
			if ( gObj.particleSystem != null) {gObj.particleSystem.Play();}
		};
		root.DepthFirstSearch(handler, 0, 0 );
	}
	public static void	PauseDescendantParticle	(this Transform root)
	{
		WorkOnGameObjectHandler	handler = delegate(GameObject gObj, int depth, int index) {
			if ( gObj.particleSystem != null) {gObj.particleSystem.Pause();}
		};
		root.DepthFirstSearch(handler, 0, 0 );
	}
	public static void	PlayDescendantAnimation		(this Transform root)
	{
		WorkOnGameObjectHandler	handler = delegate(GameObject gObj, int depth, int index) {
			if ( gObj.animation != null) {gObj.animation.Play();}
		};
		root.DepthFirstSearch(handler, 0, 0 );
	}
	public static void	StopDescendantAnimation		(this Transform root)
	{
		WorkOnGameObjectHandler	handler = delegate(GameObject gObj, int depth, int index) {
			if ( gObj.animation != null) {gObj.animation.Stop();}
		};
		root.DepthFirstSearch(handler, 0, 0 );
	}
	public static void	PauseDescendantAnimation	(this Transform root)
	{
		WorkOnGameObjectHandler	handler = delegate(GameObject gObj, int depth, int index) {
			if ( gObj.animation != null) {
				// Pausing sets every animation state's speed to 0. ResumeDescendantAnimation sets
				// it back to 1, not to any earlier speed.
				foreach( AnimationState aniState in gObj.animation) {aniState.speed = 0 ; }
			}
		};
		root.DepthFirstSearch(handler, 0, 0 );
	}
	public static void	ResumeDescendantAnimation	(this Transform root)
	{
		WorkOnGameObjectHandler	handler = delegate(GameObject gObj, int depth, int index) {
			if ( gObj.animation != null) {
				foreach( AnimationState aniState in gObj.animation) {aniState.speed = 1 ; }
			}
		};
		root.DepthFirstSearch(handler, 0, 0 );
	}
	public static void	SetDescendantRenderer		(this Transform root, bool enable)
	{
		WorkOnGameObjectHandler	handler = delegate(GameObject gObj, int depth, int index) {
			if ( gObj.renderer != null) {gObj.renderer.enabled = enable;}
		};
		root.DepthFirstSearch(handler, 0, 0 );
	}
	
	public static T		GetComponentFromTree<T>(this Transform root) where T	: Component
	{
		T			result = null;
		// There is no early exit, so each match overwrites result: the last match in preorder is
		// returned, or null if none exists.
		WorkOnGameObjectHandler	handler = delegate(GameObject gObj, int depth, int index) {
			object	obj = gObj.GetComponent(typeof(T));
			if ( obj != null) {result = (T)obj;}
		};
        root.DepthFirstSearch(handler, 0, 0);
		return result;
	}
	public static List<T>	GetComponentsFromTree<T>(this Transform root) where T	: Component
	{
		List<T>					subset	= new List<T>();
		WorkOnGameObjectHandler	handler = delegate(GameObject gObj, int depth, int index) {
			object	obj = gObj.GetComponent(typeof(T));
			if ( obj != null ) {
				subset.Add((T)obj);
			}
		};
        root.DepthFirstSearch(handler, 0, 0);
		return subset;
	}
	public static T		GetComponentInterface<T>(this GameObject gObj)
	{
		object	intObj = null;
		// Scans the MonoBehaviours for one implementing T. The last match wins; with none, null is
		// cast to T.
		MonoBehaviour[]	monos = gObj.GetComponents<MonoBehaviour>();
		foreach( MonoBehaviour mono in monos ) {
			if (mono is T) {intObj = mono;}
		}
		return (T)intObj;
	}
	
	// Get or Add
	public static T EnsureCompo<T>(this MonoBehaviour mono)	where T : MonoBehaviour
	{
		// Get or add: an existing T on the object is reused, otherwise one is added, so repeated
		// calls do not stack duplicates.
		object component = mono.GetComponent(typeof(T));
		if ( component == null) {component = mono.gameObject.AddComponent(typeof(T));}
		return (T)component;
	}	
	public static T EnsureCompo<T>(this GameObject gObj)	where T : MonoBehaviour
	{
		object component = gObj.GetComponent(typeof(T));
		if ( component == null) {component = gObj.AddComponent(typeof(T));}
		return (T)component;
	}
	public static void KillCompo<T>(this GameObject gObj)	where T : MonoBehaviour
	{
		object component = gObj.GetComponent (typeof(T));
		// Casting to Object makes the comparison use Unity's null check, which also treats
		// destroyed components as null.
		if((component as Object) != null) { Object.Destroy(component as Object);}
	}
	#endregion	// Tree
	#region Transform Helper
	public static Transform 		GetAncestor (this Transform node, int depth)
	{
		// Walks up depth parents, so depth 2 returns the grandparent. It stops at the topmost
		// ancestor when there are fewer parents, and a negative depth walks all the way to the
		// top.
		return (depth != 0 && node.parent != null)? node.parent.GetAncestor(depth-1): node;
	}
	
	public static void Set_X(this Transform transform, float x)
	{
		// Transform.position returns a copy, so the whole vector is rebuilt with one component
		// replaced. The setter and shift helpers below follow the same pattern.
		transform.position = new Vector3(x,transform.position.y, transform.position.z);
	}
	public static void Set_Y(this Transform transform, float y)
	{
		transform.position = new Vector3(transform.position.x,y, transform.position.z);
	}
	public static void Set_Z(this Transform transform, float z)
	{
		transform.position = new Vector3(transform.position.x,transform.position.y, z);
	}
	
	public static void SetLocal_X(this Transform transform, float x)
	{
		transform.localPosition = new Vector3(x,transform.localPosition.y, transform.localPosition.z);
	}
	public static void SetLocal_Y(this Transform transform, float y)
	{
		transform.localPosition = new Vector3(transform.localPosition.x,y, transform.localPosition.z);
	}
	public static void SetLocal_Z(this Transform transform, float z)
	{
		transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,z);
	}
	
	public static void Shift_X(this Transform transform, float offset)
	{
		transform.position = new Vector3(transform.position.x+offset,transform.position.y, transform.position.z);
	}
	public static void Shift_Y(this Transform transform, float offset)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y+offset, transform.position.z);
	}
	public static void Shift_Z(this Transform transform, float offset)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z+offset);
	}
	
	public static void ShiftLocal_X(this Transform transform, float offset)
	{
		transform.localPosition = new Vector3(transform.localPosition.x+offset,transform.localPosition.y, transform.localPosition.z);
	}
	public static void ShiftLocal_Y(this Transform transform, float offset)
	{
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y+offset, transform.localPosition.z);
	}
	public static void ShiftLocal_Z(this Transform transform, float offset)
	{
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z+offset);
	}
	#endregion	// Transform Helper
	#region Rectangle Overlay
	public static Rect Below (this Rect rect)
	{
		// GUI y grows downward, so Below adds the height to y and Above subtracts it. Each returns
		// a rectangle of the same size next to the original.
		return new Rect (rect.x, rect.y+rect.height, rect.width, rect.height);
	}
	public static Rect Above (this Rect rect)
	{
		return new Rect (rect.x, rect.y-rect.height, rect.width, rect.height);
	}
	public static Rect Right (this Rect rect)
	{
		return new Rect (rect.x+rect.width, rect.y, rect.width, rect.height);
	}
	public static Rect Left (this Rect rect)
	{
		return new Rect (rect.x-rect.width, rect.y, rect.width, rect.height);
	}
	//TL, TR, BL, BR
	public static void GetCornerRects (float wPercent, float hPercent, out Rect TL, out Rect TR, out Rect BL, out Rect BR)
	{
        Rect back = new Rect(0,0,Screen.width, Screen.height);
		GetCornerRects (back, wPercent, hPercent, out TL, out TR, out BL, out BR);		
	}
	public static void GetCornerRects (Rect back, float wPercent, float hPercent, out Rect TL, out Rect TR, out Rect BL, out Rect BR)
	{
		// The percent values are fractions. For an 800x600 back with 0.25 and 0.1, w=200 and h=60,
		// so TR starts at x=600 and BL at y=540.
		float w = back.width*wPercent, h = back.height*hPercent;
		TL = new Rect (back.x, back.y, w, h);
		TR = new Rect (back.x+back.width-w, back.y, w, h);
		BL = new Rect (back.x, back.y+back.height-h, w, h);
		BR = new Rect (back.x+back.width-w, back.y+back.height-h, w, h);
	}
	#endregion
	#region Instantiate
	public static GameObject	Instantiate	(this GameObject prefab)
	{
		// The clone is placed at the origin with no rotation, and its name is reset to the
		// prefab's, dropping the (Clone) suffix Unity appends.
		GameObject 	clone	= (Object.Instantiate(prefab, Vector3.zero, Quaternion.identity)) as GameObject;
		clone.name	= prefab.name;
		return clone;
	}	
	public static GameObject	Instantiate	(this GameObject prefab, Vector3 position)
	{
		GameObject 	clone	= (Object.Instantiate(prefab, position, Quaternion.identity)) as GameObject;
		clone.name	= prefab.name;
		return clone;
	}
	#endregion
	#region Destroy Handling
	public static void DestroyDelay (this MonoBehaviour mono, GameObject gObj, float time)
	{
        if ((gObj != null) && (mono != null))
        {
            // The coroutine runs on mono, so stopping or destroying mono cancels the pending
            // destroy.
            mono.StartCoroutine(DestroyDelay_Co(mono, gObj, time));
        }
	}	
	static 	IEnumerator	DestroyDelay_Co (this MonoBehaviour mono, GameObject gObj, float time )
	{
		yield return new WaitForSeconds(time);
        // Both are checked again after the wait, since either may have been destroyed in the
        // meantime.
        if ((gObj != null) && (mono != null))
        {
            Object.Destroy(gObj);
        }
	}
	public static void DestroyParentOrSelf (this Transform node)
	{
		// Destroying the parent also removes this node and all its siblings; a node with no parent
		// destroys only itself.
		if(node.parent == null){Object.Destroy(node.gameObject);}
		else 					 {Object.Destroy(node.parent.gameObject);}
	}
	#endregion
}
