/*
 * Stand-in for the Unity engine (UnityEngine), which the game supplies: only the members that src/
 * calls, plus the few that the host's part needs to set the world up. A Quaternion just keeps its
 * Euler angles, and a parent's angles add to its children's, which holds for turns about one axis;
 * a parent moves its children but does not turn their positions.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public override string ToString()
        {
            return "(" + this.x + ", " + this.y + ", " + this.z + ")";
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { eulerAngles = euler };
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max)
        {
            return Math.Min(Math.Max(value, min), max);
        }
    }

    public class Object
    {
        private bool destroyed;

        /// <summary>
        /// False for null and for an object that DestroyImmediate has destroyed.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            // Unity overloads == so that a destroyed object compares equal to null. This stub
            // defines no == operator, so only this bool conversion sees DestroyImmediate.
            return obj != null && !obj.destroyed;
        }

        /// <summary>
        /// Copies the original's GameObject with all its components, and points every field of the
        /// copies that held the original's GameObject, Transform or components at their copies.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Component
        {
            GameObject copy = new GameObject();
            Dictionary<object, object> copies = new Dictionary<object, object>
            {
                { original.gameObject, copy },
                { original.transform, copy.transform }
            };
            // Only this GameObject's own components are copied. Unity's Instantiate also copies
            // the child objects in the hierarchy.
            foreach (Component component in original.gameObject.components)
            {
                copies[component] = component.MemberwiseClone();
                copy.components.Add((Component)copies[component]);
            }
            foreach (Component component in copy.components)
            {
                for (Type type = component.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value != null && copies.ContainsKey(value))
                        {
                            field.SetValue(component, copies[value]);
                        }
                    }
                }
            }
            copy.transform.parent = parent;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)copies[original];
        }

        public static void DestroyImmediate(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                foreach (Component component in gameObject.components)
                {
                    component.destroyed = true;
                }
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject()
        {
            this.transform = new Transform { gameObject = this };
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            this.activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            this.components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return this.gameObject.transform; }
        }

        /// <summary>
        /// Calls the parameterless method of that name on this component.
        /// </summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            // The stub searches only this component, and a missing receiver throws. Unity calls
            // the method on every MonoBehaviour of the GameObject and logs an error instead.
            MethodInfo method = this.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(this, null);
            }
            else if (options == SendMessageOptions.RequireReceiver)
            {
                throw new MissingMethodException(this.GetType().Name, methodName);
            }
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        /// <summary>
        /// This is a plain field, so assigning it keeps localPosition and the world position moves.
        /// Unity's parent setter keeps the world position instead.
        /// </summary>
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation;

        public Vector3 position
        {
            get { return this.parent == null ? this.localPosition : this.parent.position + this.localPosition; }
            set { this.localPosition = this.parent == null ? value : value - this.parent.position; }
        }

        public Quaternion rotation
        {
            get { return this.parent == null ? this.localRotation : Quaternion.Euler(this.parent.rotation.eulerAngles + this.localRotation.eulerAngles); }
            set { this.localRotation = this.parent == null ? value : Quaternion.Euler(value.eulerAngles - this.parent.rotation.eulerAngles); }
        }

        public Vector3 localEulerAngles
        {
            set { this.localRotation = Quaternion.Euler(value); }
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }
}
