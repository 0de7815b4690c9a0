/*
 * Keeps NGUI views in a tree of ViewContainer nodes and derives draw order from tree order. Adding
 * or reordering a view edits a parent's childen list, then has the ViewManager singleton sort from
 * Root. Sort walks the tree depth-first with a running counter. Each node's widgets and panels get
 * counter×1000 plus their old depth mod 1000, and its z becomes counter × -0.01. A back view sits
 * 100 depth below its owner, at the owner's z.
 */
using UnityEngine;
using System.Collections.Generic;

namespace IxvaRio
{
	/// <summary>
	/// ViewをツリーのNodeで管理するクラス
	/// </summary>
	public class ViewContainer : MonoBehaviour
	{
		//////////////////////////////
		//便宜的な定義
		private const int DEPTH_STEP = 1000;
		private const float Z_STEP = 0.01f;
		//
		//////////////////////////////

		/// <summary>
		/// 深度がVeiwの最下層のViewを持つ別のContainer
		/// </summary>
		public ViewContainer BackViewContainer;

		/// <summary>
		/// 子のContainerを管理
		/// </summary>
		public List<ViewContainer> childen = new List<ViewContainer>();
		
		/// <summary>
		/// 現在のContainerの親
		/// </summary>
		public ViewContainer Parent
		{
			// Returns null when there is no parent transform or the parent has no ViewContainer.
			// Back, Front, Forefront and Remove dereference it, so they need a container parent.
			get
			{
				if(transform.parent == null)
				{
					return null;
				}
				else
				{
					return transform.parent.GetComponent<ViewContainer>();				
				}
			}
		}
		/// <summary>
		/// 現在のGameobjectおよび子供以下のGameobjectの深度を整える
		/// Depthは
		///    ViewContainerの深さ * DEPTH_STEP + Depth % DEPTH_STEP 
		/// </summary>
		/// <param name="depth">現在のContainerを基に深度を構成</param>
		public int Sort(int depth)
		{
			// Viewの描画順を指定する
			UIWidget widget = gameObject.GetComponent<UIWidget>();
			UIPanel panel = gameObject.GetComponent<UIPanel>();

			if(widget != null)
			{
				widget.depth = depth * DEPTH_STEP;
			}
			if(panel != null)
			{
				panel.depth = depth * DEPTH_STEP;
			}
			// 子以下のレンダリングを再設定する
			UIWidget[] widgetList = gameObject.GetComponentsInChildren<UIWidget>(true);
			foreach(UIWidget w in widgetList)
			{
				// Keeps the low three digits as a local order inside the node's band, so a widget
				// at 2005 sorted with counter 3 becomes 3005. The results include this object's
				// own components, whose remainder is 0.
				int amari = w.depth % DEPTH_STEP;
				w.depth = amari + depth * DEPTH_STEP;
			}
			UIPanel[] panelList = gameObject.GetComponentsInChildren<UIPanel>(true);
			foreach(UIPanel p in panelList)
			{
				int amari = p.depth % DEPTH_STEP;
				p.depth = amari + depth * DEPTH_STEP;
			}
			// 背着となるビューは、一層分深いところに位置する
			if(BackViewContainer != null)
			{
				UIWidget[] backWidgetList = BackViewContainer.gameObject.GetComponentsInChildren<UIWidget>();
				foreach(UIWidget w in backWidgetList)
				{
					// Back-view components get the owner's depth minus 100 only when the owner
					// itself has a widget or panel. Unlike the pass above, inactive ones are
					// skipped because includeInactive is not passed.
					if(widget != null && w != null)
					{
						w.depth = widget.depth - 100;
						Vector3 pos = BackViewContainer.transform.position;
						pos.z = (-depth * Z_STEP);
						BackViewContainer.transform.position = pos;
					}
				}
				UIPanel[] backPanelList = BackViewContainer.gameObject.GetComponentsInChildren<UIPanel>();
				foreach(UIPanel p in backPanelList)
				{
					if(panel != null && p != null)
					{
						p.depth = panel.depth - 100;
						Vector3 pos = BackViewContainer.transform.position;
						pos.z = (-depth * Z_STEP);
						BackViewContainer.transform.position = pos;
					}
				}
			}
			// Z follows the counter, so counter 3 gives z -0.03.
			Vector3 pos2 = transform.position;
			pos2.z = (-depth * Z_STEP);
			transform.position = pos2;
			
			foreach(ViewContainer child in childen)
			{
				// Each subtree returns one past its last counter, and the next sibling adds one
				// more. Siblings A and B under a root at 0 therefore get 1 and 3, and the root
				// returns 5.
				depth = child.Sort(depth + 1);
			}

			return depth + 1;
		}
		/// <summary>
		/// Viewを追加し描画をソートする
		/// </summary>
		/// <param name="prefab">Prefab.</param>
		public T AddChild<T>(T prefab) where T:MonoBehaviour
		{
			T o = (T)Instantiate(prefab);
			// Setting the parent keeps world scale, so local scale is reset to 1 after
			// reparenting.
			o.gameObject.transform.parent = transform;
			o.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			
			ViewContainer child = o.gameObject.AddComponent<ViewContainer>();
			
			// The child goes last in childen, so after the re-sort it draws in front of its
			// earlier siblings.
			childen.Add(child);
			SingletonMonoBehaviour<ViewManager>.Instance.Sort();
			
			return o;
		}
		/// <summary>
		/// Viewを追加し描画をソートする
		/// </summary>
		/// <param name="prefab">Prefab.</param>
		public ViewContainer AddChild(GameObject prefab)
		{
			GameObject o = (GameObject)Instantiate(prefab);
			o.transform.parent = transform;
			o.transform.localScale = new Vector3(1f, 1f, 1f);

			ViewContainer child = o.AddComponent<ViewContainer>();
			
			childen.Add(child);
			SingletonMonoBehaviour<ViewManager>.Instance.Sort();
			
			return child;
		}
		/// <summary>
		/// Viewを追加し描画をソートする
		/// </summary>
		/// <param name="ui_resouce_name">Ui_resouce_name.</param>
		public ViewContainer AddChildFromResource(string ui_resouce_name)
		{
			GameObject o = (GameObject)Instantiate(Resources.Load(ui_resouce_name));
			o.transform.parent = transform;
			o.transform.localScale = new Vector3(1f, 1f, 1f);
			
			ViewContainer child = o.AddComponent<ViewContainer>();
			
			childen.Add(child);
			SingletonMonoBehaviour<ViewManager>.Instance.Sort();
			
			return child;
		}
		/// <summary>
		/// 背着となるビューの追加
		/// </summary>
		/// <returns>The back view.</returns>
		/// <param name="ui_resouce_name">Ui_resouce_name.</param>
		public ViewContainer AddBackView(string ui_resouce_name)
		{
			GameObject o = (GameObject)Instantiate(Resources.Load(ui_resouce_name));
			o.transform.parent = transform;
			o.transform.localScale = new Vector3(1f, 1f, 1f);

			ViewContainer c = o.AddComponent<ViewContainer>();

			// The back view is not added to childen, so only the back-view branch of Sort
			// positions it. Any earlier reference is overwritten.
			BackViewContainer = c;
			
			SingletonMonoBehaviour<ViewManager>.Instance.Sort();
			
			return c;
		}

		public void RemoveBackView()
		{
			if(BackViewContainer != null)
			{
				// Remove clears this field, because the back view's Parent is this container.
				BackViewContainer.Remove();
			}
		}
		/// <summary>
		/// 同じ階層のVeiwの中で一つ下位の深度に変更し描画のソートを行う
		/// </summary>
		public void Back()
		{
			int index = Parent.childen.IndexOf(this);
			Parent.childen.RemoveAt(index);
			
			// Moving one step earlier gives a lower counter. An item at index 0 stays first.
			index--;
			if(index < 0)
			{
				index = 0;
			}
			
			Parent.childen.Insert(index, this);
			
			SingletonMonoBehaviour<ViewManager>.Instance.Sort();
		}
		/// <summary>
		/// 同じ階層のViewの中で一番前面に表示されるように深度を書き換える
		/// </summary>
		public void Forefront()
		{
			int index = Parent.childen.IndexOf(this);
			Parent.childen.RemoveAt(index);
			
			Parent.childen.Add(this);
			
			SingletonMonoBehaviour<ViewManager>.Instance.Sort();
		}
		/// <summary>
		/// 同じ深浅のViewの中で一つだけ前面に表示する深度に書き換えを行う
		/// </summary>
		public void Front()
		{
			int index = Parent.childen.IndexOf(this);
			Parent.childen.RemoveAt(index);
			
			index++;
			// After removal Count is one smaller, so the clamp puts a last item back at the end:
			// in [A,B,C], C goes from index 2 back to 2.
			if(index > Parent.childen.Count)
			{
				index = Parent.childen.Count;
			}
			
			Parent.childen.Insert(index, this);
			
			SingletonMonoBehaviour<ViewManager>.Instance.Sort();
		}
		/// <summary>
		/// 対象のViewを削除し配下のゲームオブジェクトもすべて削除する
		/// </summary>
		public void Remove()
		{
			if(Parent.BackViewContainer == this)
			{
				Parent.BackViewContainer = null;
			}
			Parent.childen.Remove(this);
			Destroy(gameObject);
		}
		/// <summary>
		/// 配下のViewを削除する
		/// </summary>
		public void RemoveAllChildlen()
		{
			// This ends because each child's Remove takes it out of this list, since its Parent is
			// this container.
			while(childen.Count > 0)
			{
				childen[0].Remove();
			}
		}
		public void SetForceInteractive()
		{
			if(gameObject != null)
			{
				var backView = AddBackView("TouchDisablePanel");
				BoxCollider col = backView.gameObject.AddComponent<BoxCollider>();
				var root = NGUITools.FindInParents<UIRoot>(gameObject);
				// Converts screen pixels to the UIRoot's units. activeHeight 320 on a 960×640
				// screen gives scale 0.5 and a 480×320 collider covering the screen.
				var scale = (float)root.activeHeight/(float)Screen.height;
				float width = Mathf.Ceil(Screen.width * scale);
				float height = Mathf.Ceil(Screen.height * scale);
				
				col.size = new Vector3(width, height, 1);
			}
		}
	}
	
	/// <summary>
	/// PrefabのViewをリソースから描画する
	/// </summary>
	public class ViewManager: SingletonMonoBehaviour<ViewManager>
	{
		/// <summary>
		/// ルートとなるContainer
		/// </summary>
		public ViewContainer Root;
		/// <summary>
		/// Containerの深度を整えViewを表示する
		/// </summary>
		public void Sort()
		{
			// Numbering starts at 0 from Root, and the whole tree is re-sorted after every add or
			// reorder.
			Root.Sort(0);
		}
	}
}
