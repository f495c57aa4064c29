// Stand-in for Save Game Pro (BayatGames.SaveGamePro): a real save to a JSON file in the data folder
// (Application.persistentDataPath) and a real load, default where nothing was saved. Public fields
// are saved; those marked [NonSavable] are not.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

namespace BayatGames.SaveGamePro
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class NonSavable : Attribute { }

    public static class SaveGame
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        for (int i = info.Properties.Count - 1; i >= 0; i--)
                            if (info.Properties[i].AttributeProvider?.IsDefined(typeof(NonSavable), true) == true)
                                info.Properties.RemoveAt(i);
                    }
                }
            }
        };

        static string PathOf(string identifier) => Path.Combine(Application.persistentDataPath, identifier);

        public static void Save<T>(string identifier, T value)
        {
            File.WriteAllText(PathOf(identifier), JsonSerializer.Serialize(value, options));
        }

        public static T Load<T>(string identifier)
        {
            string path = PathOf(identifier);
            return File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path), options) : default;
        }
    }
}
