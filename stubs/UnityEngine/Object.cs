// Plain stand-in for Unity's engine (UnityEngine.Object and GameObject): only what the game's scripts and example/ call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject izvor = original as GameObject ?? ((Component)(Object)original).gameObject;
			var mapa = new Dictionary<Object, Object>();
			GameObject kopija = izvor.Kopiraj(mapa);
			foreach (var par in mapa)
			{
				if (par.Key is Component stara && !(stara is Transform))
				{
					for (Type t = stara.GetType(); t != typeof(Component); t = t.BaseType)
					{
						// Copies every public instance field, remapping references into the copy;
						// Unity copies serialized fields instead, which include private ones
						// marked SerializeField.
						foreach (FieldInfo polje in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
						{
							polje.SetValue(par.Value, Mapiraj(polje.GetValue(stara), mapa));
						}
					}
				}
			}
			// The rotation argument is ignored; Unity applies it.
			kopija.transform.position = position;
			if (kopija.activeInHierarchy)
			{
				kopija.PromeniAktivnost(true);
			}
			return (T)mapa[original];
		}

		static object Mapiraj(object vrednost, Dictionary<Object, Object> mapa)
		{
			if (vrednost is Object o)
			{
				return mapa.TryGetValue(o, out Object nov) ? nov : o;
			}
			if (vrednost is Object[] niz)
			{
				var nov = (Array)niz.Clone();
				for (int i = 0; i < niz.Length; i++)
				{
					nov.SetValue(Mapiraj(niz[i], mapa), i);
				}
				return nov;
			}
			return vrednost;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scena = new List<GameObject>();
		internal List<Component> komponente = new List<Component>();
		bool aktivan = true;

		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			komponente.Add(transform);
			scena.Add(this);
		}

		public bool activeSelf => aktivan;

		public bool activeInHierarchy => aktivan && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool vrednost)
		{
			if (aktivan == vrednost)
			{
				return;
			}
			bool bio = activeInHierarchy;
			aktivan = vrednost;
			if (bio != activeInHierarchy)
			{
				PromeniAktivnost(!bio);
			}
		}

		internal void PromeniAktivnost(bool ukljucen)
		{
			if (Motor.ucitavanje)
			{
				return;
			}
			foreach (Component k in komponente.ToArray())
			{
				if (k is MonoBehaviour skripta)
				{
					if (ukljucen)
					{
						skripta.Ukljuci();
					}
					else
					{
						skripta.Iskljuci();
					}
				}
			}
			foreach (Transform dete in transform.deca.ToArray())
			{
				if (dete.gameObject.aktivan)
				{
					dete.gameObject.PromeniAktivnost(ukljucen);
				}
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T k = new T();
			Dodaj(k);
			if (activeInHierarchy && k is MonoBehaviour skripta && !Motor.ucitavanje)
			{
				skripta.Ukljuci();
			}
			return k;
		}

		void Dodaj(Component k)
		{
			k.gameObject = this;
			komponente.Add(k);
			if (k is MonoBehaviour skripta)
			{
				Motor.skripte.Add(skripta);
			}
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component k in komponente)
			{
				if (k is T trazena)
				{
					return trazena;
				}
			}
			return null;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject g in scena)
			{
				// Matches the whole name only; Unity also accepts a path with '/', such as a child
				// under its parent.
				if (g.name == name && g.activeInHierarchy)
				{
					return g;
				}
			}
			return null;
		}

		public void SendMessage(string methodName)
		{
			Posalji(methodName, new object[0]);
		}

		public void SendMessage(string methodName, object value)
		{
			Posalji(methodName, new[] { value });
		}

		void Posalji(string ime, object[] argumenti)
		{
			if (!activeInHierarchy)
			{
				return;
			}
			bool primljeno = false;
			foreach (Component k in komponente.ToArray())
			{
				if (k is MonoBehaviour skripta && skripta.Pozovi(ime, argumenti, out _))
				{
					primljeno = true;
				}
			}
			if (!primljeno)
			{
				Console.Error.WriteLine("SendMessage " + ime + " has no receiver!");
			}
		}

		internal GameObject Kopiraj(Dictionary<Object, Object> mapa)
		{
			// The copy keeps the original's name; Unity's Instantiate appends "(Clone)" to the
			// root copy's name.
			var kopija = new GameObject(name) { aktivan = aktivan };
			mapa[this] = kopija;
			mapa[transform] = kopija.transform;
			kopija.transform.localPosition = transform.localPosition;
			kopija.transform.localScale = transform.localScale;
			foreach (Component k in komponente)
			{
				if (!(k is Transform))
				{
					var nova = (Component)Activator.CreateInstance(k.GetType());
					kopija.Dodaj(nova);
					mapa[k] = nova;
				}
			}
			foreach (Transform dete in transform.deca)
			{
				dete.gameObject.Kopiraj(mapa).transform.Prikaci(kopija.transform);
			}
			return kopija;
		}
	}
}
