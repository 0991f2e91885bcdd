/*
 * Reads and writes the saved record through PlayerPrefs as JSON, using a resolver that picks
 * fields the way Unity's serializer does. System settings are read once when the record is made. A
 * role's progress is loaded on first use or when RoleId changes, and kept in memory until one of
 * the save methods writes it back. Each save method writes its entries and then calls
 * PlayerPrefs.Save.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using com.bribevex.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace com.bribevex.SDK.Entity
{
    /// <summary>
    /// The saved record: the device settings and the progress of the current role, each kept as
    /// JSON in PlayerPrefs. A missing or unreadable entry starts afresh.
    /// </summary>
    public class GameRecord
    {
        private const string SystemKey = "GameRecord_System";
        /// <summary>
        /// A role's key ends in its id, so role 3 is stored under GameRecord_Role_3.
        /// </summary>
        private const string RoleKeyPrefix = "GameRecord_Role_";

        /// <summary>
        /// Replace makes Json.NET build new lists and objects from the JSON instead of adding to
        /// the ones a field initializer already made, so defaults are not merged with saved values.
        /// </summary>
        private static readonly JsonSerializerSettings s_JsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new FieldContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        /// <summary>
        /// Starts at 0, so reading Role before RoleId is set loads the entry GameRecord_Role_0.
        /// </summary>
        private int _roleId;
        private RoleSetting _role;

        public SystemSetting System { get; private set; }

        public GameRecord()
        {
            System = Load<SystemSetting>(SystemKey);
        }

        /// <summary>
        /// Choosing another role loads that role's progress.
        /// </summary>
        public int RoleId
        {
            get { return _roleId; }
            set
            {
                // Setting the id that is already loaded keeps the in-memory progress. Switching to
                // another id replaces it without writing, so changes to the old role are kept only
                // if SaveRole ran first.
                if (value != _roleId || _role == null)
                {
                    _roleId = value;
                    _role = Load<RoleSetting>(RoleKey);
                }
            }
        }

        public RoleSetting Role
        {
            get { return _role ?? (_role = Load<RoleSetting>(RoleKey)); }
        }

        public void Save()
        {
            Write(RoleKey, Role);
            Write(SystemKey, System);
            PlayerPrefs.Save();
        }

        public void SaveRole()
        {
            Write(RoleKey, Role);
            PlayerPrefs.Save();
        }

        public void SaveSystem()
        {
            Write(SystemKey, System);
            PlayerPrefs.Save();
        }

        private string RoleKey
        {
            get { return RoleKeyPrefix + _roleId; }
        }

        private static T Load<T>(string key) where T : class, new()
        {
            // A missing key and an empty value both give a fresh T.
            string json = PlayerPrefs.GetString(key, "");
            if (string.IsNullOrEmpty(json))
            {
                return new T();
            }
            try
            {
                // A stored JSON null also yields a fresh T. A failed parse leaves the bad entry in
                // PlayerPrefs until the next write of that key.
                return JsonConvert.DeserializeObject<T>(json, s_JsonSettings) ?? new T();
            }
            catch (Exception ex)
            {
                LogManager.LogError("GameRecord: cannot read ", key, ", starting afresh: ", ex.Message);
                return new T();
            }
        }

        private static void Write(string key, object value)
        {
            // This only sets the value. Only the PlayerPrefs.Save call in the public save methods
            // flushes it to storage.
            PlayerPrefs.SetString(key, JsonConvert.SerializeObject(value, s_JsonSettings));
        }

        /// <summary>
        /// Saves what Unity's serializer would: public fields and [SerializeField] private ones,
        /// no properties. A class without a parameterless constructor is made without running one,
        /// then filled from its fields.
        /// </summary>
        private class FieldContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                // Walks from the type up through its base types. DeclaredOnly lists each field
                // once, at the level that declares it, and this walk also reaches private fields
                // of base types.
                for (Type type = objectType; type != null && type != typeof(object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Readonly and [NonSerialized] fields are skipped, so they are neither
                        // written nor restored.
                        if (!field.IsInitOnly && !field.IsNotSerialized
                            && (field.IsPublic || field.IsDefined(typeof(SerializeField), true)))
                        {
                            members.Add(field);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                // Marks each field as both readable and writable so private [SerializeField]
                // fields can be filled on load.
                property.Readable = true;
                property.Writable = true;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (contract.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                {
                    // The object is made without running any constructor or field initializers, so
                    // fields absent from the JSON stay 0, false or null.
                    contract.DefaultCreator = () => FormatterServices.GetUninitializedObject(objectType);
                    contract.DefaultCreatorNonPublic = false;
                }
                return contract;
            }
        }
    }
}
