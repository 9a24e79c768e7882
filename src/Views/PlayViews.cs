/*
 * Builds the play-scene prefabs and registers them with the host. These are the gameplay root with
 * its camera rig and controllers, and the farm map with its five fields, warehouse, transport and
 * bird path. The bonus bird and the two effect prefabs are registered too. Each builder makes a
 * prefab, attaches parts, sets private fields by name through Host.Set, and registers the object
 * under a name that other code loads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public static partial class Views
    {
        /// <summary>
        /// Index i is both the field number and the crop's tag; index 3 is built as a MushRoom.
        /// </summary>
        private static readonly string[] s_CropTags = { "Grass", "Watermelon", "Corn", "Mushroom" };

        private static void RegisterGamePlayRoot()
        {
            GameplayRoot root = Host.Prefab<GameplayRoot>("GamePlayRoot");
            CameraControl cameraRig = AddPart<CameraControl>(root, "CameraControl");
            Camera camera = AddPart<Camera>(cameraRig, "Camera");
            // The MainCamera tag lets Camera.main find this camera.
            camera.tag = "MainCamera";
            AddPart<LevelControl>(root, "LevelControl");
            AddPart<SoundControl>(root, "SoundControl");
            AddPart<KnifeNood>(root, "KnifeNood");
            Host.Register("GamePlayRoot", root.gameObject);
        }

        /// <summary>
        /// The farm map: Field0 to Field3 each hold one crop under their hidden crop root, Field4
        /// is the fish pond; the warehouse is shared by the map and the truck.
        /// </summary>
        private static void RegisterTotalFarmField()
        {
            // TotalMap is added to a plain Transform prefab rather than being the prefab's own
            // type.
            TotalMap totalMap = Host.Prefab<Transform>("TotalFarmField").gameObject.AddComponent<TotalMap>();

            List<EachFarmField> fieldList = new List<EachFarmField>();
            for (int i = 0; i < s_CropTags.Length; i++)
            {
                EachFarmField field = AddPart<EachFarmField>(totalMap, "Field" + i);
                // m_AreaIndex ties the field to UpgradeInfo i through GetUpgradeInfo.
                Host.Set(field, "m_AreaIndex", i);
                Transform cropRoot = field.transform.Find("m_CropRoot");
                // Crop roots start hidden; EachFarmField.Init shows them when the area unlocks.
                cropRoot.gameObject.SetActive(false);
                Grass crop = (i == 3) ? AddPart<MushRoom>(cropRoot, s_CropTags[i]) : AddPart<Grass>(cropRoot, s_CropTags[i]);
                crop.tag = s_CropTags[i];
                crop.gameObject.AddComponent<Collider>();
                if (crop is MushRoom)
                {
                    // The mushroom regrows from just under the ground up to where it stood.
                    Host.Set(crop, "m_zeroY", -1f);
                    Host.Set(crop, "m_endY", 0f);
                }
                fieldList.Add(field);
            }
            // The pond gets no crop object; FishFarmField.Init starts SpawnFish on its crop root.
            FishFarmField fishField = AddPart<FishFarmField>(totalMap, "Field4");
            Host.Set(fishField, "m_AreaIndex", 4);
            fishField.transform.Find("m_CropRoot").gameObject.SetActive(false);
            fieldList.Add(fishField);
            // The list runs from field 0 to field 4, the same order as the UpgradeInfo list.
            Host.Set(totalMap, "m_eachFarmFieldList", fieldList);

            WareHouse wareHouse = AddPart<WareHouse>(totalMap, "m_wareHouse");
            Transport transport = Host.Fill<Transport>(AddPart<Transform>(totalMap, "m_transPort").gameObject, 1, "m_wareHouse");
            // The warehouse is set on both the transport and the map, so the two share one object.
            Host.Set(transport, "m_wareHouse", wareHouse);
            Host.Set(totalMap, "m_wareHouse", wareHouse);
            Host.Set(totalMap, "m_transPort", transport);

            // The rest is the bird's path: four points.
            Host.Fill<TotalMap>(totalMap.gameObject, 4);
            Transform pathList = totalMap.transform.Find("m_pathList");
            for (int i = 0; i < pathList.childCount; i++)
            {
                // Points step -20 on x and +20 on z at height 10; for example, the third point
                // sits at (-40, 10, 40).
                pathList.GetChild(i).localPosition = new Vector3(-20f * i, 10f, 20f * i);
            }

            Host.Register("TotalFarmField", totalMap.gameObject);
        }

        private static void RegisterBirdBouns()
        {
            // Registered under the same name as its prefab.
            Host.Register("BirdBouns", Host.Prefab<BirdBonus>("BirdBouns").gameObject);
        }

        private static void RegisterEffects()
        {
            Host.Register("PurpleExplosion", Host.Prefab<Transform>("PurpleExplosion").gameObject);
            Host.Register("Fish", Host.Prefab<Transform>("Fish").gameObject);
        }
    }
}
