// Plain stand-in for Unity's engine (Component, Behaviour, MonoBehaviour, Transform): only what the game's scripts and example/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name
		{
			get => gameObject.name;
			set => gameObject.name = value;
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		static Dictionary<(Type, string, int), MethodInfo> metode = new Dictionary<(Type, string, int), MethodInfo>();
		bool probudjen;
		internal bool zapoceto;

		internal bool Aktivna => gameObject.activeInHierarchy;

		/// <summary>
		/// Returns nothing here, unlike Unity, which returns a Coroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Motor.Pokreni(this, null, routine);
		}

		public void StartCoroutine(string methodName)
		{
			Pozovi(methodName, new object[0], out object tok);
			Motor.Pokreni(this, methodName, (IEnumerator)tok);
		}

		public void StartCoroutine(string methodName, object value)
		{
			Pozovi(methodName, new[] { value }, out object tok);
			Motor.Pokreni(this, methodName, (IEnumerator)tok);
		}

		public void StopCoroutine(string methodName)
		{
			Motor.Zaustavi(this, methodName);
		}

		public void Invoke(string methodName, float time)
		{
			Motor.Pokreni(this, null, Odlozeno(methodName, time));
		}

		IEnumerator Odlozeno(string ime, float sekunde)
		{
			yield return new WaitForSeconds(sekunde);
			Pozovi(ime, new object[0], out _);
		}

		internal void Ukljuci()
		{
			if (!probudjen)
			{
				probudjen = true;
				Pozovi("Awake", new object[0], out _);
			}
			Pozovi("OnEnable", new object[0], out _);
		}

		internal void Iskljuci()
		{
			Pozovi("OnDisable", new object[0], out _);
			Motor.Zaustavi(this, null);
		}

		internal bool Pozovi(string ime, object[] argumenti, out object rezultat)
		{
			rezultat = null;
			MethodInfo metoda = Nadji(GetType(), ime, argumenti.Length);
			if (metoda == null && argumenti.Length == 1)
			{
				metoda = Nadji(GetType(), ime, 0);
				argumenti = new object[0];
			}
			if (metoda == null)
			{
				return false;
			}
			try
			{
				rezultat = metoda.Invoke(this, argumenti);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		static MethodInfo Nadji(Type tip, string ime, int brojArgumenata)
		{
			var kljuc = (tip, ime, brojArgumenata);
			if (!metode.TryGetValue(kljuc, out MethodInfo nadjena))
			{
				for (Type t = tip; nadjena == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == ime && m.GetParameters().Length == brojArgumenata)
						{
							nadjena = m;
						}
					}
				}
				metode[kljuc] = nadjena;
			}
			return nadjena;
		}
	}

	public class Transform : Component
	{
		Transform roditelj;
		internal List<Transform> deca = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			// World position is the parent's position plus localPosition, ignoring parent scale
			// and rotation, unlike Unity.
			get => roditelj == null ? localPosition : roditelj.position + localPosition;
			set => localPosition = roditelj == null ? value : value - roditelj.position;
		}

		public Transform parent
		{
			get => roditelj;
			set
			{
				// Moving under a parent with a different active state calls no OnEnable or
				// OnDisable here, unlike Unity.
				Vector3 svet = position;
				Prikaci(value);
				position = svet;
			}
		}

		internal void Prikaci(Transform novi)
		{
			roditelj?.deca.Remove(this);
			roditelj = novi;
			novi?.deca.Add(this);
		}

		public int childCount => deca.Count;

		public Transform GetChild(int index)
		{
			return deca[index];
		}
	}
}
