/*
 * Load fetches the Levels XML through XmlNetLoader and builds one Level per level element, in
 * document order. ParseDay turns each day child into a Day, with its waves. As a side effect,
 * leaderboard ids go into LevelInfo.leaderBoards. Child elements with any other name are ignored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

/// <summary>
/// Reads the levels file into Level, Day and Wave objects. Each level's name, briefing, intel and
/// tip come as en and pl attributes.
/// </summary>
public class LevelXmlLoader
{
	public LevelXmlLoader()
	{
	}
	
	
	public List<Level> Load()
	{
		XmlDocument doc = XmlNetLoader.GetXml("Levels");
		
		List<Level> levels = new List<Level>();
		foreach(XmlElement levelNode in doc.GetElementsByTagName("level"))
		{
			Level level = new Level();
			level.id = levelNode.GetAttribute("id");
			level.background = levelNode.GetAttribute("background");
			// A missing or non-integer bunker_life makes int.Parse throw, which fails the whole
			// load.
			level.bunkerLife = int.Parse(levelNode.GetAttribute("bunker_life"));
			if(levelNode.HasAttribute("leaderboard"))
			{
				// Indexer assignment: a repeated level id overwrites the earlier leaderboard
				// entry.
				LevelInfo.leaderBoards[level.id] = levelNode.GetAttribute("leaderboard");
			}
			
			foreach(XmlElement node in levelNode.ChildNodes.OfType<XmlElement>())
			{
				switch(node.Name)
				{
				case "name":
					level.name = node.GetAttribute("en");
					level.name_pl = node.GetAttribute("pl");
					break;
				case "briefing":
					level.briefing = node.GetAttribute("en");
					level.briefing_pl = node.GetAttribute("pl");
					break;
				case "day":
					level.AddDay(ParseDay(node));
					break;
				}
			}
			
			// Reset runs only after every day has been added.
			level.Reset();
			levels.Add(level);
		}
		
		return levels;
	}
	
	
	protected Day ParseDay(XmlElement dayNode)
	{
		Day day = new Day();
		if(dayNode.HasAttribute("tip_min_retries"))
		{
			day.tipMinRetries = int.Parse(dayNode.GetAttribute("tip_min_retries"));
		}
		
		foreach(XmlElement node in dayNode.ChildNodes.OfType<XmlElement>())
		{
			switch(node.Name)
			{
			case "intel":
				day.intel = node.GetAttribute("en");
				day.intel_pl = node.GetAttribute("pl");
				break;
			case "tip":
				day.tip = node.GetAttribute("en");
				day.tip_pl = node.GetAttribute("pl");
				break;
			case "wave":
				Wave wave = new Wave();
				// InvariantCulture makes "1.5" parse with a dot on any device locale.
				wave.startTime = float.Parse(node.GetAttribute("start"), CultureInfo.InvariantCulture);
				foreach(XmlElement unit in node.GetElementsByTagName("unit"))
				{
					// Enum.Parse is case-sensitive and throws on an unknown name. A repeated unit
					// name overwrites the earlier count. GetElementsByTagName also finds unit
					// elements nested deeper under the wave.
					wave.units[(UnitNameEnum)Enum.Parse(typeof(UnitNameEnum), unit.GetAttribute("name"))] = int.Parse(unit.GetAttribute("count"));
				}
				day.AddWave(wave);
				break;
			}
		}
		
		return day;
	}
	
	protected internal LevelXmlLoader(System.UIntPtr dummy) {}
}
