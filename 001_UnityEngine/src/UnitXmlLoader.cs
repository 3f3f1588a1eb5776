/*
 * Reads unit definitions from XML and registers each one in UnitFactory.types, keyed by unit name.
 * Load fetches the text through XmlNetLoader and parses it at once. LoadFromFile and
 * LoadFromResources only fill doc and report success, so Parse must be called after them. Parse
 * walks every unit_type element and hands that element's children to ParseUnitType, which builds
 * one UnitType.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System;
using System.Globalization;

public class UnitXmlLoader {

    public XmlDocument doc;

    public UnitXmlLoader() {
        doc = new XmlDocument();
        // With no resolver, external DTDs or entities referenced by the XML are not fetched.
        doc.XmlResolver = null;
    }

    public void Load() {
        try {
		    doc.LoadXml(XmlNetLoader.GetFile("UnitTypes"));
        }
        catch (Exception e) {
            Debug.Log("Load failed (UnitTypes.xml): " + e.Message);
			// On desktop builds a failed load quits the application. On Android and iOS it carries
			// on and still reaches Parse with whatever doc holds.
			if( Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer )
			{
			    Application.Quit();
			}
        }
 
        Parse();
    }

    public bool LoadFromFile() {
        try {
			// Reads UnitTypes.xml from disk, under the Resources directory of the data folder,
			// rather than through Resources.Load.
			StreamReader sr = new StreamReader(Application.dataPath + "/Resources/UnitTypes.xml");
			string loaded = sr.ReadToEnd();
			sr.Close();
			doc.LoadXml(loaded);
			return true;
        }
        catch (Exception e) {
            Debug.Log("LoadFromFile failed: " + e.Message);
			if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer){
			    Application.Quit();
			}
			return false;
        }
    }

	public bool LoadFromResources() {
		// Loads the asset named UnitTypes from a Resources folder; if the asset is missing, the
		// method returns false before any XML parsing is tried.
		TextAsset text = (TextAsset)Resources.Load("UnitTypes", typeof(TextAsset));
		if(text == null){
			Debug.LogError("File 'UnitTypes.xml' does not exist!");
			return false;
		}
        
		try {
			doc.LoadXml(text.text);
			return true;
		}
		catch (Exception e) {
			Debug.Log("Something's wrong with XML file: " + e.Message);
            return false;
		}
	}

    public void Parse() {
        XmlNodeList units = doc.GetElementsByTagName("unit_type");
        for (int i = 0; i < units.Count; i++) {
            ParseUnitType(units[i].ChildNodes);
        }
    }

    public void ParseUnitType(XmlNodeList nodes) {
        UnitType unitType = new UnitType();
        for (int i = 0; i < nodes.Count; i++) {
			// Child names are matched lower-cased and trimmed, so NAME and name both match.
			// Unknown names and comment nodes fall through the switch and are ignored.
			string nodeName = nodes[i].Name.ToLower().Trim();
			
			switch(nodeName) {
			case "name":
				// Enum.Parse throws when the text is not a member name, and nothing here catches
				// it, so one bad value stops the whole Parse.
				unitType.name = (UnitNameEnum)Enum.Parse(typeof(UnitNameEnum), nodes[i].InnerText);
				break;
			case "type":
				unitType.type = (UnitTypeEnum)Enum.Parse( typeof(UnitTypeEnum), nodes[i].InnerText );
				break;
			case "activity":
				unitType.activity = (UnitActivityEnum)Enum.Parse( typeof(UnitActivityEnum), nodes[i].InnerText );
				break;
			case "life":
				unitType.baseLife = int.Parse( nodes[i].InnerText );
				break;
			case "damage":
				unitType.baseDamage = int.Parse( nodes[i].InnerText );
				break;
			case "shooting_frequency":
			// shooting_frequency and move_time both set moveTime, so whichever comes later in the
			// element wins.
			case "move_time":
				// Floats are parsed with the invariant culture, so "0.5" reads the same on devices
				// whose locale writes a decimal comma.
				unitType.moveTime = float.Parse( nodes[i].InnerText, CultureInfo.InvariantCulture );
				break;
			case "shooting_duration":
				unitType.shootingDuration = float.Parse( nodes[i].InnerText, CultureInfo.InvariantCulture );
				break;
			case "damage_frequency":
				unitType.damageFrequency = float.Parse( nodes[i].InnerText, CultureInfo.InvariantCulture );
				break;
			case "prepare_time":
				unitType.prepareShootTime = float.Parse( nodes[i].InnerText, CultureInfo.InvariantCulture );
				break;
			case "reload_time":
				unitType.reloadTime = float.Parse( nodes[i].InnerText, CultureInfo.InvariantCulture );
				break;
			case "shot_count":
				unitType.shotCount = int.Parse( nodes[i].InnerText );
				break;
			case "fire_type":
				unitType.fireType = (FireTypeEnum)Enum.Parse( typeof(FireTypeEnum), nodes[i].InnerText );
				break;
			case "speed":
				unitType.baseSpeed = float.Parse( nodes[i].InnerText, CultureInfo.InvariantCulture );
				break;
			case "special_damage":
				unitType.specialDamage = int.Parse( nodes[i].InnerText );
				break;
			case "expl_damage_infantry":
				unitType.explDmgInfantry = int.Parse( nodes[i].InnerText );
				break;
			case "expl_damage_vehicle":
				unitType.explDmgVehicle = int.Parse( nodes[i].InnerText );
				break;
			case "expl_radius":
				unitType.explRadius = float.Parse( nodes[i].InnerText, CultureInfo.InvariantCulture );
				break;
			case "medal":
				// A medal element needs a type attribute of bronze, silver or gold; any other type
				// value is skipped.
				string type = nodes[i].Attributes["type"].Value.ToLower().Trim();
				if( type == "bronze" ){
					unitType.bronzeMedalChance = int.Parse( nodes[i].InnerText );
				} else if( type == "silver" ){
					unitType.silverMedalChance = int.Parse( nodes[i].InnerText );
				} else if( type == "gold" ){
					unitType.goldMedalChance = int.Parse( nodes[i].InnerText );
				}
				break;
			}
		}
		
		// Fields with no matching child keep whatever UnitType sets by default.
		UnitFactory.types.Add(unitType.name, unitType);
    }

    protected internal UnitXmlLoader(System.UIntPtr dummy) {}
}
