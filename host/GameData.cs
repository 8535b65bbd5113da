using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Reads what the game's asset files would hold from the data files that ship with it
    /// (src/Data/*.json, copied beside the program). An asset file holds its assets by name:
    /// { "assets": { "Name": { "type": "HpTrinketSO", "m_Price": 2, ... } } }.
    /// Values: "@Name" is another asset; a string is an enum, or a blank art placeholder of that
    /// name (Sprite, Font), or a material of that shader; [x, y, z] is a vector, [r, g, b, a] a
    /// colour; an object is a nested serializable value (or a clip: { "name": .., "length": .. }).
    /// </summary>
    public static class GameData
    {
        #region Vars
        private static Dictionary<string, ScriptableObject> s_Assets;
        private static Dictionary<string, JsonElement> s_Definitions;
        private static readonly Dictionary<string, UnityEngine.Object> s_Art = new Dictionary<string, UnityEngine.Object>();
        #endregion

        #region Files
        public static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Data"); }
        }

        public static JsonElement Json(string file)
        {
            return JsonDocument.Parse(File.ReadAllText(Path.Combine(Folder, file))).RootElement;
        }
        #endregion

        #region Assets
        /// <summary>
        /// The asset of that name, made and filled from the data files on first use.
        /// </summary>
        public static T Asset<T>(string name) where T : ScriptableObject
        {
            return (T)Find(name);
        }

        private static ScriptableObject Find(string name)
        {
            if (s_Assets == null)
            {
                s_Assets = new Dictionary<string, ScriptableObject>();
                s_Definitions = new Dictionary<string, JsonElement>();
                foreach (string file in Directory.GetFiles(Folder, "*.json"))
                {
                    JsonElement root = Json(Path.GetFileName(file));
                    if (root.ValueKind != JsonValueKind.Object || !root.TryGetProperty("assets", out JsonElement assets))
                    {
                        continue;
                    }
                    foreach (JsonProperty entry in assets.EnumerateObject())
                    {
                        s_Definitions[entry.Name] = entry.Value;
                    }
                }
            }
            ScriptableObject asset;
            if (s_Assets.TryGetValue(name, out asset))
            {
                return asset;
            }
            JsonElement definition = s_Definitions[name];
            Type type = GameType(definition.GetProperty("type").GetString());
            asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = name;
            s_Assets[name] = asset;
            Fill(asset, definition);
            return asset;
        }

        private static Type GameType(string name)
        {
            return typeof(DataManager).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType(name, true);
        }
        #endregion

        #region Fields
        /// <summary>
        /// Sets the target's fields named in the JSON object, as the editor's serializer would.
        /// </summary>
        public static void Fill(object target, JsonElement fields)
        {
            foreach (JsonProperty property in fields.EnumerateObject())
            {
                if (property.Name == "type")
                {
                    continue;
                }
                if (property.Name == "name" && target is UnityEngine.Object)
                {
                    ((UnityEngine.Object)target).name = property.Value.GetString();
                    continue;
                }
                FieldInfo field = SceneKit.FindField(target.GetType(), property.Name);
                if (field == null)
                {
                    throw new MissingFieldException(target.GetType().Name, property.Name);
                }
                field.SetValue(target, Value(field.FieldType, property.Value));
            }
        }

        public static object Value(Type type, JsonElement json)
        {
            if (json.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            if (json.ValueKind == JsonValueKind.String)
            {
                string text = json.GetString();
                if (text.StartsWith("@"))
                {
                    return Find(text.Substring(1));
                }
                if (type.IsEnum)
                {
                    return Enum.Parse(type, text);
                }
                if (type == typeof(string))
                {
                    return text;
                }
                return Art(type, text);
            }
            if (json.ValueKind == JsonValueKind.Number)
            {
                return Convert.ChangeType(json.GetDouble(), type);
            }
            if (json.ValueKind == JsonValueKind.True || json.ValueKind == JsonValueKind.False)
            {
                return json.GetBoolean();
            }
            if (json.ValueKind == JsonValueKind.Array)
            {
                return Array(type, json);
            }
            object value = Activator.CreateInstance(type, true);
            Fill(value, json);
            return value;
        }

        private static object Array(Type type, JsonElement json)
        {
            List<float> numbers = new List<float>();
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
            {
                foreach (JsonElement item in json.EnumerateArray())
                {
                    numbers.Add(item.GetSingle());
                }
                if (type == typeof(Vector3))
                {
                    return new Vector3(numbers[0], numbers[1], numbers[2]);
                }
                if (type == typeof(Vector2))
                {
                    return new Vector2(numbers[0], numbers[1]);
                }
                return new Color(numbers[0], numbers[1], numbers[2], numbers.Count > 3 ? numbers[3] : 1f);
            }
            Type itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
            foreach (JsonElement item in json.EnumerateArray())
            {
                list.Add(Value(itemType, item));
            }
            if (!type.IsArray)
            {
                return list;
            }
            System.Array array = System.Array.CreateInstance(itemType, list.Count);
            list.CopyTo(array, 0);
            return array;
        }

        /// <summary>
        /// A blank placeholder for the art or sound of that name (the game's art is not here).
        /// </summary>
        public static UnityEngine.Object Art(Type type, string name)
        {
            UnityEngine.Object art;
            if (s_Art.TryGetValue(type.Name + "/" + name, out art))
            {
                return art;
            }
            art = type == typeof(Material) ? new Material(Shader.Find(name)) : (UnityEngine.Object)Activator.CreateInstance(type, true);
            art.name = name;
            s_Art[type.Name + "/" + name] = art;
            return art;
        }
        #endregion
    }
}
