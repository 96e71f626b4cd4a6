/*
 * Picks a random destination name for a flight from an airline code and a numeric aircraft type.
 * getAirport builds a fresh list of candidate city names from one large switch keyed by a
 * three-letter airline string. When the static MainVars.showAirports flag is set, it then appends
 * in-game airport names, filtered by MainVars.CurrentAirport and the aircraft type. One entry is
 * drawn uniformly with UnityEngine.Random. No state is kept between calls; the only shared state
 * read is those two static MainVars values, so their values at call time decide which extra names
 * appear.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unity can store instances of this class inside other serialized objects. The class declares no
/// fields, though, so an instance carries no data, and every call works only from its arguments and
/// MainVars.
/// </summary>
[System.Serializable]
public class Destinations
{
	/// <summary>
	/// Returns one name drawn at random from the airline's list plus any allowed in-game airports,
	/// or "---" when that list ends up empty. The method is virtual, so a subclass can replace the
	/// whole choice. acfType is only compared with 2, 3 and 4 below and is never range-checked, so
	/// any int is accepted. airline must match a case label exactly and case-sensitively, so "aal"
	/// or "AAL " finds no list.
	/// </summary>
	public virtual string getAirport (int acfType, string airline)
	{
		// A new list on every call means the draw never sees names left over from an earlier call,
		// and nothing built here outlives the returned string.
		var options = new List<string> ();
		// This fallback survives only when no case matches and no in-game airport is added. For
		// example, an unknown airline with showAirports false returns it.
		string randAirport = "---";
		options.Clear ();
		// An airline code with no case, including null, matches nothing and leaves options empty.
		// There is no default branch, so no exception is raised here. Many codes repeat the same
		// list written out in full, so changing one group of cities means changing every case that
		// repeats it.
		switch (airline) {
		// With showAirports false, "HHH" always returns "LOCAL", because the list has one entry
		// and the draw can only pick index 0.
		case "HHH":
			options.Add ("LOCAL");
			break;
		// The same seven names as "QFA". The order of entries never matters, because the draw
		// below gives every position the same weight.
		case "AAA":
			options.Add ("SYDNEY");
			options.Add ("DARWIN");
			options.Add ("BRISBANE");
			options.Add ("ADELAIDE");
			options.Add ("HOBART");
			options.Add ("MELBOURNE");
			options.Add ("AUCKLAND");
			break;
		// This thirteen-name list is repeated unchanged under AKA, DAL, EGF, FFT, JBU, MDW, NWA,
		// SWA, UAL, USR, VRD, WJA, FDX, GTI, PAC, UPS, BSK and TCA. Nineteen codes share it, so
		// changes here must be copied to each of them.
		case "AAL":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		// The same five names as "KAL".
		case "AAR":
			options.Add ("SEOUL");
			options.Add ("BUSAN");
			options.Add ("CHEONGJU");
			options.Add ("DAEGU");
			options.Add ("JEJU");
			break;
		// The same four names as "SVA".
		case "ABY":
			options.Add ("ABU DHABI");
			options.Add ("DAMMAM");
			options.Add ("JEDDAH");
			options.Add ("RIYADH");
			break;
		// The same eighteen names as "SWG".
		case "ACA":
			options.Add ("ABBOTSFORD");
			options.Add ("CALGARY");
			options.Add ("EDMONTON");
			options.Add ("HALIFAX");
			options.Add ("HAMILTON");
			options.Add ("KELOWNA");
			// The string "LONDON" also appears in the BAW, EZY and TOM lists. The result is only a
			// name, so a caller cannot tell which list it came from.
			options.Add ("LONDON");
			options.Add ("MONTREAL");
			options.Add ("OTTAWA");
			options.Add ("QUEBEC");
			options.Add ("REGINA");
			options.Add ("SASKATOON");
			options.Add ("ST JOHNS");
			options.Add ("TORONTO");
			options.Add ("VANCOUVER");
			options.Add ("VICTORIA");
			options.Add ("WHITEHORSE");
			options.Add ("WINNIPEG");
			break;
		// The same seven names as "ANE", "IBE" and "JKK".
		case "AEA":
			options.Add ("ALICANTE");
			options.Add ("BARCELONA");
			options.Add ("BILBAO");
			options.Add ("IBIZA");
			options.Add ("MALLORCA");
			options.Add ("SEVILLA");
			options.Add ("MADRID");
			break;
		case "AEE":
			options.Add ("ATHENS");
			options.Add ("CHANIA");
			options.Add ("CORFU");
			options.Add ("HERAKLION");
			options.Add ("KALAMATA");
			options.Add ("RHODES");
			break;
		// The same seven names as "SDM" and "TSO".
		case "AFL":
			options.Add ("BELGOROD");
			options.Add ("BRIANSK");
			options.Add ("KAZAN");
			options.Add ("MAGNITOGORSK");
			options.Add ("MOSCOW");
			options.Add ("SOCHI");
			options.Add ("VLADIVOSTOK");
			break;
		case "AFR":
			options.Add ("PARIS");
			options.Add ("NANTES");
			options.Add ("TOLOUSE");
			options.Add ("NICE");
			options.Add ("LYON");
			options.Add ("MARSEILLES");
			break;
		// The same twelve names as "IGO" and "JAI".
		case "AIC":
			options.Add ("DELHI");
			options.Add ("MUMBAI");
			options.Add ("AHMEDABAD");
			options.Add ("GOA");
			options.Add ("BANGALORE");
			options.Add ("MANGALORE");
			options.Add ("KOCHI");
			options.Add ("KOZHIKODE");
			options.Add ("IMPHAL");
			options.Add ("JAIPUR");
			options.Add ("CHENNAI");
			options.Add ("NEPAL");
			break;
		// A copy of the thirteen-name list first written under "AAL".
		case "AKA":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		// A one-entry list. Without in-game airports, the result is always "COLOMBO". With them,
		// say acfType 0 and CurrentAirport 0, five names from the first group plus BROOKSVALLEY
		// join it, so COLOMBO is drawn with chance 1/7.
		case "ALK":
			options.Add ("COLOMBO");
			break;
		// The same six names as "VOI".
		case "AMX":
			options.Add ("MEXICO CITY");
			options.Add ("AGUASCALIENTES");
			options.Add ("LORETO");
			options.Add ("TIJUANA");
			options.Add ("MONTERREY");
			options.Add ("HEMOSILLO");
			break;
		// The same four names as "JAL".
		case "ANA":
			options.Add ("OSAKA");
			options.Add ("TOKYO");
			options.Add ("NAGOYA");
			options.Add ("HIROSHIMA");
			break;
		case "ANE":
			options.Add ("ALICANTE");
			options.Add ("BARCELONA");
			options.Add ("BILBAO");
			options.Add ("IBIZA");
			options.Add ("MALLORCA");
			options.Add ("SEVILLA");
			options.Add ("MADRID");
			break;
		// QFA's seven names plus CHRISTCHURCH and WELLINGTON, nine in all. AUCKLAND is listed
		// once, so it has the same 1/9 chance as the rest when no in-game airports are added.
		case "ANZ":
			options.Add ("AUCKLAND");
			options.Add ("CHRISTCHURCH");
			options.Add ("WELLINGTON");
			options.Add ("SYDNEY");
			options.Add ("DARWIN");
			options.Add ("BRISBANE");
			options.Add ("ADELAIDE");
			options.Add ("HOBART");
			options.Add ("MELBOURNE");
			break;
		case "ARG":
			options.Add ("BUENOS AIRES");
			options.Add ("CORDOBA");
			options.Add ("CATAMARCA");
			options.Add ("IGUAZU");
			options.Add ("MENDOZA");
			options.Add ("BARILOCHE");
			options.Add ("RIO GALLEGOS");
			options.Add ("USHUAIA");
			break;
		// The same five names as "TAY".
		case "AUA":
			options.Add ("VIENNA");
			options.Add ("BAKU");
			options.Add ("MANAMA");
			options.Add ("MINSK");
			options.Add ("BRUSSELS");
			break;
		case "AUT":
			options.Add ("CHERNIVTSI");
			options.Add ("DONETSK");
			options.Add ("DNIPROPETROVSK");
			options.Add ("KIEV");
			options.Add ("KHARKIV");
			options.Add ("LVIV");
			options.Add ("ODESSA");
			options.Add ("SIMFEROPOL");
			options.Add ("VINNYTSIA");
			options.Add ("ZAPORIZHIA"); 
			break;
		// Nineteen names: ten that no other case lists, followed by the nine names also listed
		// under AZU, GLO and TAM. Each of those nine therefore has a 1/19 chance here, against 1/9
		// under those codes.
		case "AVA":
			options.Add ("LA PAZ");
			options.Add ("BARRANQUILLA");
			options.Add ("BOGOTA");
			options.Add ("SAN ANDRES");
			options.Add ("ARMENIA");
			options.Add ("BUCARAMANGA");
			options.Add ("CALI");
			options.Add ("GUAYAQUIL");
			options.Add ("QUITO");
			options.Add ("CARACAS");
			options.Add ("CURITIBA");
			options.Add ("RIO DE JANEIRO");
			options.Add ("BRASILIA");
			options.Add ("SAO PAULO");
			options.Add ("SALVADOR");
			options.Add ("PORTO ALEGRE");
			options.Add ("CAMPINAS");
			options.Add ("BELO HORIZONTE");
			options.Add ("FORTALEZA");
			break;
		// The same nineteen names as "CES" and "CSN".
		case "AXM":
			options.Add ("BEIJING");
			options.Add ("CHANGSHA");
			options.Add ("CHENGDU");
			options.Add ("CHONGQING");
			options.Add ("GUANGZHOU");
			options.Add ("GUILIN");
			options.Add ("HAIKOU");
			options.Add ("HANGZHOU");
			options.Add ("KUNMING");
			options.Add ("NANNING");
			options.Add ("NINGBO");
			options.Add ("SHANGHAI");
			options.Add ("SHANTOU");
			options.Add ("SHENYANG");
			options.Add ("SHENZHEN");
			options.Add ("TANJIN");
			options.Add ("XIAMEN");
			options.Add ("WENZHOU");
			options.Add ("WUHAN");
			break;
		case "AZA":
			options.Add ("BERGAMO");
			options.Add ("BOLOGNA");
			options.Add ("LAMEZIA");
			options.Add ("NAPLES");
			options.Add ("PERUGIA");
			options.Add ("PISA");
			options.Add ("RIMINI");
			options.Add ("ROME");
			options.Add ("TURIN");
			options.Add ("TRIESTE");
			break;
		case "AZU":
			options.Add ("CURITIBA");
			options.Add ("RIO DE JANEIRO");
			options.Add ("BRASILIA");
			options.Add ("SAO PAULO");
			options.Add ("SALVADOR");
			options.Add ("PORTO ALEGRE");
			options.Add ("CAMPINAS");
			options.Add ("BELO HORIZONTE");
			options.Add ("FORTALEZA");
			break;
		// The same eight names as "EZY" and "TOM".
		case "BAW":
			options.Add ("BELFAST");
			options.Add ("BLACKPOOL");
			options.Add ("EXETER");
			options.Add ("GLASGOW");
			options.Add ("LEEDS");
			options.Add ("LONDON");
			options.Add ("NORWICH");
			options.Add ("LIVERPOOL");
			break;
		// The same ten names as "CFG", "DLH", "GMI", "TUI" and "DHL".
		case "BER":
			options.Add ("BERLIN");
			options.Add ("BONN");
			options.Add ("DRESDEN");
			options.Add ("DUSSELDORF");
			options.Add ("FRANKFURT");
			options.Add ("HAMBURG");
			options.Add ("HANOVER");
			options.Add ("LEIPZIG");
			options.Add ("MUNICH");
			options.Add ("NUREMBERG");
			break;
		// The same nine names as "PAL".
		case "CEB":
			options.Add ("BACOLOD");
			options.Add ("DAVAO");
			options.Add ("KALIBO");
			options.Add ("LAOAG");
			options.Add ("MANILA");
			options.Add ("ZAMBOANGA");
			options.Add ("ANGELES");
			options.Add ("CEBU");
			options.Add ("ILOILO");
			break;
		case "CES":
			options.Add ("BEIJING");
			options.Add ("CHANGSHA");
			options.Add ("CHENGDU");
			options.Add ("CHONGQING");
			options.Add ("GUANGZHOU");
			options.Add ("GUILIN");
			options.Add ("HAIKOU");
			options.Add ("HANGZHOU");
			options.Add ("KUNMING");
			options.Add ("NANNING");
			options.Add ("NINGBO");
			options.Add ("SHANGHAI");
			options.Add ("SHANTOU");
			options.Add ("SHENYANG");
			options.Add ("SHENZHEN");
			options.Add ("TANJIN");
			options.Add ("XIAMEN");
			options.Add ("WENZHOU");
			options.Add ("WUHAN");
			break;
		case "CFG":
			options.Add ("BERLIN");
			options.Add ("BONN");
			options.Add ("DRESDEN");
			options.Add ("DUSSELDORF");
			options.Add ("FRANKFURT");
			options.Add ("HAMBURG");
			options.Add ("HANOVER");
			options.Add ("LEIPZIG");
			options.Add ("MUNICH");
			options.Add ("NUREMBERG");
			break;
		case "CMP":
			options.Add ("DAVID");
			options.Add ("PANAMA CITY");
			break;
		case "CPA":
			options.Add ("HONG KONG");
			break;
		case "CSN":
			options.Add ("BEIJING");
			options.Add ("CHANGSHA");
			options.Add ("CHENGDU");
			options.Add ("CHONGQING");
			options.Add ("GUANGZHOU");
			options.Add ("GUILIN");
			options.Add ("HAIKOU");
			options.Add ("HANGZHOU");
			options.Add ("KUNMING");
			options.Add ("NANNING");
			options.Add ("NINGBO");
			options.Add ("SHANGHAI");
			options.Add ("SHANTOU");
			options.Add ("SHENYANG");
			options.Add ("SHENZHEN");
			options.Add ("TANJIN");
			options.Add ("XIAMEN");
			options.Add ("WENZHOU");
			options.Add ("WUHAN");
			break;
		case "DAH":
			options.Add ("CONSTANTINE");
			options.Add ("CHLEF");
			options.Add ("ORAN");
			options.Add ("ALGIERS");
			break;
		case "DAL":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		// The ten names of "AZA" and "CLX" with VERONA added. Each of these eleven is drawn with
		// chance 1/11 when no in-game airports are added.
		case "DLA":
			options.Add ("BERGAMO");
			options.Add ("BOLOGNA");
			options.Add ("LAMEZIA");
			options.Add ("NAPLES");
			options.Add ("PERUGIA");
			options.Add ("PISA");
			options.Add ("RIMINI");
			options.Add ("ROME");
			options.Add ("TURIN");
			options.Add ("TRIESTE");
			options.Add ("VERONA");
			break;
		case "DLH":
			options.Add ("BERLIN");
			options.Add ("BONN");
			options.Add ("DRESDEN");
			options.Add ("DUSSELDORF");
			options.Add ("FRANKFURT");
			options.Add ("HAMBURG");
			options.Add ("HANOVER");
			options.Add ("LEIPZIG");
			options.Add ("MUNICH");
			options.Add ("NUREMBERG");
			break;
		case "DTA":
			options.Add ("BENGUELA");
			options.Add ("CABINDA");
			options.Add ("CATUMBELA");
			options.Add ("DUNDO");
			options.Add ("LUANDA");
			options.Add ("NAMIBE");
			options.Add ("SOYO");
			break;
		case "EGF":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		// The same six names as "RYR".
		case "EIN":
			options.Add ("CORK");
			options.Add ("DONEGAL");
			options.Add ("DUBLIN");
			options.Add ("KERRY");
			options.Add ("KNOCK");
			options.Add ("SHANNON");
			break;
		case "ELY":
			options.Add ("ELIAT");
			options.Add ("TEL AVIV");
			break;
		// The same three names as "UAE".
		case "ETD":
			options.Add ("ABU DHABI");
			options.Add ("DUBAI");
			options.Add ("SHARJAH");
			break;
		case "ETH":
			options.Add ("ADDIS ABABA");
			options.Add ("DIRE DAWA");
			break;
		case "EVA":
			options.Add ("TAIPEI");
			options.Add ("TAICHUNG");
			options.Add ("KAOHSIUNG");
			break;
		case "EZY":
			options.Add ("BELFAST");
			options.Add ("BLACKPOOL");
			options.Add ("EXETER");
			options.Add ("GLASGOW");
			options.Add ("LEEDS");
			options.Add ("LONDON");
			options.Add ("NORWICH");
			options.Add ("LIVERPOOL");
			break;
		case "FFT":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		case "FIN":
			options.Add ("HELSINKI");
			options.Add ("JOENSUU");
			options.Add ("KUOPIO");
			options.Add ("IVALO");
			options.Add ("OULU");
			options.Add ("ROVANIEMI");
			options.Add ("VAASA");
			break;
		case "FJY":
			options.Add ("NADI");
			options.Add ("SUVA");
			break;
		case "FWI":
			options.Add ("PARIS");
			break;
		case "GIA":
			options.Add ("BAHRAIN");
			break;
		case "GLO":
			options.Add ("CURITIBA");
			options.Add ("RIO DE JANEIRO");
			options.Add ("BRASILIA");
			options.Add ("SAO PAULO");
			options.Add ("SALVADOR");
			options.Add ("PORTO ALEGRE");
			options.Add ("CAMPINAS");
			options.Add ("BELO HORIZONTE");
			options.Add ("FORTALEZA");
			break;
		case "GMI":
			options.Add ("BERLIN");
			options.Add ("BONN");
			options.Add ("DRESDEN");
			options.Add ("DUSSELDORF");
			options.Add ("FRANKFURT");
			options.Add ("HAMBURG");
			options.Add ("HANOVER");
			options.Add ("LEIPZIG");
			options.Add ("MUNICH");
			options.Add ("NUREMBERG");
			break;
		// Not the shared thirteen-name list. It keeps five of those names and adds HONOLULU, six
		// in all, so copying the shared list over it would change its result set.
		case "HAL":
			options.Add ("MIAMI");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("HONOLULU");
			options.Add ("SAN FRANCISCO");
			options.Add ("LOS ANGELES");
			break;
		case "HVN":
			options.Add ("CAN THO");
			options.Add ("DA NANG");
			options.Add ("HAI PHONG");
			options.Add ("HANOI");
			options.Add ("HO CHI MINH");
			options.Add ("PHU QUOC");
			options.Add ("NHA TRANG");
			options.Add ("DA LAT");
			options.Add ("CHU LAI");
			options.Add ("HUE");
			break;
		case "IAW":
			options.Add ("BAGDAD");
			options.Add ("BASRA");
			options.Add ("ERBIL");
			options.Add ("MOSUL");
			options.Add ("NAJAF");
			options.Add ("SULAYMANIYAH");
			break;
		case "IBE":
			options.Add ("ALICANTE");
			options.Add ("BARCELONA");
			options.Add ("BILBAO");
			options.Add ("IBIZA");
			options.Add ("MALLORCA");
			options.Add ("SEVILLA");
			options.Add ("MADRID");
			break;
		case "ICE":
			options.Add ("AKUREYRI");
			options.Add ("REYKJAVIK");
			break;
		case "IGO":
			options.Add ("DELHI");
			options.Add ("MUMBAI");
			options.Add ("AHMEDABAD");
			options.Add ("GOA");
			options.Add ("BANGALORE");
			options.Add ("MANGALORE");
			options.Add ("KOCHI");
			options.Add ("KOZHIKODE");
			options.Add ("IMPHAL");
			options.Add ("JAIPUR");
			options.Add ("CHENNAI");
			options.Add ("NEPAL");
			break;
		case "JAF":
			options.Add ("ANTWERP");
			options.Add ("BRUSSELS");
			options.Add ("CHARLEROY");
			options.Add ("BRUGES");
			break;
		case "JAI":
			options.Add ("DELHI");
			options.Add ("MUMBAI");
			options.Add ("AHMEDABAD");
			options.Add ("GOA");
			options.Add ("BANGALORE");
			options.Add ("MANGALORE");
			options.Add ("KOCHI");
			options.Add ("KOZHIKODE");
			options.Add ("IMPHAL");
			options.Add ("JAIPUR");
			options.Add ("CHENNAI");
			options.Add ("NEPAL");
			break;
		case "JAL":
			options.Add ("OSAKA");
			options.Add ("TOKYO");
			options.Add ("NAGOYA");
			options.Add ("HIROSHIMA");
			break;
		case "JBU":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		case "JKK":
			options.Add ("ALICANTE");
			options.Add ("BARCELONA");
			options.Add ("BILBAO");
			options.Add ("IBIZA");
			options.Add ("MALLORCA");
			options.Add ("SEVILLA");
			options.Add ("MADRID");
			break;
		// Two of the six names from "IAW", not a full copy.
		case "KAC":
			options.Add ("BAGDAD");
			options.Add ("NAJAF");
			break;
		case "KAL":
			options.Add ("SEOUL");
			options.Add ("BUSAN");
			options.Add ("CHEONGJU");
			options.Add ("DAEGU");
			options.Add ("JEJU");
			break;
		// The same three names as "TRA" and "MPH".
		case "KLM":
			options.Add ("AMSTERDAM");
			options.Add ("KRALENDIJK");
			options.Add ("ROTTERDAM");
			break;
		case "KQA":
			options.Add ("NAIROBI");
			options.Add ("MOMBASA");
			options.Add ("ELDORET");
			break;
		case "LAN":
			options.Add ("SANTIAGO");
			options.Add ("ANTOFAGASTA");
			options.Add ("ARICA");
			options.Add ("CALAMA");
			options.Add ("CONCEPCION");
			options.Add ("IQUIQUE");
			options.Add ("PUNTA ARENAS");
			break;
		case "LNI":
			options.Add ("JAKARTA");
			options.Add ("BALI");
			options.Add ("BANDA ACEH");
			options.Add ("BANDUNG");
			options.Add ("MAKASSAR");
			options.Add ("MEDAN");
			options.Add ("PADANG");
			options.Add ("PALEMBANG");
			options.Add ("SAMARINDA");
			options.Add ("SURABAYA");
			options.Add ("SURAKARTA");
			options.Add ("TARAKAN");
			break;
		case "MAS":
			options.Add ("KUALA LUMPUR");
			options.Add ("KOTA KINABALU");
			options.Add ("JOHOR BAHRU");
			options.Add ("KUCHING");
			options.Add ("LANGKAWI");
			options.Add ("MIRI");
			options.Add ("PENANG");
			break;
		case "MEA":
			options.Add ("BEIRUT");
			break;
		case "MDW":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		case "MSR":
			options.Add ("CAIRO");
			options.Add ("HURGHADA");
			options.Add ("LUXOR");
			options.Add ("SHAM EL-SHEIKH");
			options.Add ("SOHAG");
			break;
		// The "AEE" list with MYKONOS appended, seven names instead of six.
		case "NOA":
			options.Add ("ATHENS");
			options.Add ("CHANIA");
			options.Add ("CORFU");
			options.Add ("HERAKLION");
			options.Add ("KALAMATA");
			options.Add ("RHODES");
			options.Add ("MYKONOS");
				 break;
		case "NWA":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		case "OAW":
			// The same two names as "SWR".
			options.Add ("BERN");
			options.Add ("ZURICH");
			break;
		case "OMA":
			options.Add ("KHASAB");
			options.Add ("MUSCAT");
			options.Add ("SALALAH");
			options.Add ("SOHAR");
			break;
		case "PAL":
			options.Add ("BACOLOD");
			options.Add ("DAVAO");
			options.Add ("KALIBO");
			options.Add ("LAOAG");
			options.Add ("MANILA");
			options.Add ("ZAMBOANGA");
			options.Add ("ANGELES");
			options.Add ("CEBU");
			options.Add ("ILOILO");
			break;
		// The same three names as "TAP".
		case "PGA":
			options.Add ("LISBON");
			options.Add ("PORTO");
			options.Add ("FUNCHAL");
			break;
		case "PIA":
			options.Add ("GWADAR");
			options.Add ("QUETTA");
			options.Add ("TURBAT");
			options.Add ("ISLAMABAD");
			options.Add ("PESHAWAR");
			options.Add ("FAISALABAD");
			options.Add ("LAHORE");
			options.Add ("MULTAN");
			options.Add ("SIALKOT");
			options.Add ("KARACHI");
			break;
		case "QFA":
			options.Add ("SYDNEY");
			options.Add ("DARWIN");
			options.Add ("BRISBANE");
			options.Add ("ADELAIDE");
			options.Add ("HOBART");
			options.Add ("MELBOURNE");
			options.Add ("AUCKLAND");
			break;
		case "QTR":
			options.Add ("DOHA");
			break;
		case "RJA":
			options.Add ("AMMAN");
			options.Add ("AQABA");
			break;
		case "ROT":
			options.Add ("BUCHAREST");
			options.Add ("ORADEA");
			options.Add ("SIBIU");
			options.Add ("TIMISOARA");
			break;
		case "RYR":
			options.Add ("CORK");
			options.Add ("DONEGAL");
			options.Add ("DUBLIN");
			options.Add ("KERRY");
			options.Add ("KNOCK");
			options.Add ("SHANNON");
			break;
		case "SDM":
			options.Add ("BELGOROD");
			options.Add ("BRIANSK");
			options.Add ("KAZAN");
			options.Add ("MAGNITOGORSK");
			options.Add ("MOSCOW");
			options.Add ("SOCHI");
			options.Add ("VLADIVOSTOK");
			break;
		case "SAA":
			options.Add ("CAPE TOWN");
			options.Add ("JOHANNESBURG");
			options.Add ("DURBAN");
			break;
		case "SAS":
			options.Add ("STOCKHOLM");
			options.Add ("GOTHENBURG");
			options.Add ("MALMO");
			options.Add ("RONNEBY");
			break;
		case "SEY":
			options.Add ("MAHE");
			break;
		case "SIA":
			options.Add ("SINGAPORE");
			break;
		case "SVA":
			options.Add ("ABU DHABI");
			options.Add ("DAMMAM");
			options.Add ("JEDDAH");
			options.Add ("RIYADH");
			break;
		case "SWA":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		case "SWG":
			options.Add ("ABBOTSFORD");
			options.Add ("CALGARY");
			options.Add ("EDMONTON");
			options.Add ("HALIFAX");
			options.Add ("HAMILTON");
			options.Add ("KELOWNA");
			options.Add ("LONDON");
			options.Add ("MONTREAL");
			options.Add ("OTTAWA");
			options.Add ("QUEBEC");
			options.Add ("REGINA");
			options.Add ("SASKATOON");
			options.Add ("ST JOHNS");
			options.Add ("TORONTO");
			options.Add ("VANCOUVER");
			options.Add ("VICTORIA");
			options.Add ("WHITEHORSE");
			options.Add ("WINNIPEG");
			break;
		case "SWR":
			options.Add ("BERN");
			options.Add ("ZURICH");
			break;
		case "TAM":
			options.Add ("CURITIBA");
			options.Add ("RIO DE JANEIRO");
			options.Add ("BRASILIA");
			options.Add ("SAO PAULO");
			options.Add ("SALVADOR");
			options.Add ("PORTO ALEGRE");
			options.Add ("CAMPINAS");
			options.Add ("BELO HORIZONTE");
			options.Add ("FORTALEZA");
			break;
		case "TAP":
			options.Add ("LISBON");
			options.Add ("PORTO");
			options.Add ("FUNCHAL");
			break;
		case "THA":
			options.Add ("BANGKOK");
			options.Add ("CHIANG MAI");
			options.Add ("CHIANG RAI");
			options.Add ("HAT YAY");
			options.Add ("PHUKET");
			break;
		case "THT":
			options.Add ("TAHITI");
			break;
		case "THY":
			options.Add ("ANKARA");
			options.Add ("ANTALYA");
			options.Add ("ISTAMBUL");
			options.Add ("KAYSERI");
			break;
		case "TOM":
			options.Add ("BELFAST");
			options.Add ("BLACKPOOL");
			options.Add ("EXETER");
			options.Add ("GLASGOW");
			options.Add ("LEEDS");
			options.Add ("LONDON");
			options.Add ("NORWICH");
			options.Add ("LIVERPOOL");
			break;
		case "TRA":
			options.Add ("AMSTERDAM");
			options.Add ("KRALENDIJK");
			options.Add ("ROTTERDAM");
			break;
		case "TSO":
			options.Add ("BELGOROD");
			options.Add ("BRIANSK");
			options.Add ("KAZAN");
			options.Add ("MAGNITOGORSK");
			options.Add ("MOSCOW");
			options.Add ("SOCHI");
			options.Add ("VLADIVOSTOK");
			break;
		case "TUI":
			options.Add ("BERLIN");
			options.Add ("BONN");
			options.Add ("DRESDEN");
			options.Add ("DUSSELDORF");
			options.Add ("FRANKFURT");
			options.Add ("HAMBURG");
			options.Add ("HANOVER");
			options.Add ("LEIPZIG");
			options.Add ("MUNICH");
			options.Add ("NUREMBERG");
			break;
		case "UAE":
			options.Add ("ABU DHABI");
			options.Add ("DUBAI");
			options.Add ("SHARJAH");
			break;
		case "UAL":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		case "USR":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		case "VOI":
			options.Add ("MEXICO CITY");
			options.Add ("AGUASCALIENTES");
			options.Add ("LORETO");
			options.Add ("TIJUANA");
			options.Add ("MONTERREY");
			options.Add ("HEMOSILLO");
			break;
		case "VRD":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		// A five-name part of the list under AZU, GLO and TAM. It leaves out CURITIBA, CAMPINAS,
		// BELO HORIZONTE and FORTALEZA.
		case "VRG":
			options.Add ("RIO DE JANEIRO");
			options.Add ("BRASILIA");
			options.Add ("SAO PAULO");
			options.Add ("SALVADOR");
			options.Add ("PORTO ALEGRE");
			break;
		case "VTA":
			options.Add ("BORA BORA");
			options.Add ("HUAHINE");
			options.Add ("MAUPITI");
			options.Add ("MOOREA");
			options.Add ("RAIATEA");
			options.Add ("TAHITI");
			break;
		case "WJA":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		// The same ten names as "AZA", without the VERONA entry that "DLA" adds.
		case "CLX":
			options.Add ("BERGAMO");
			options.Add ("BOLOGNA");
			options.Add ("LAMEZIA");
			options.Add ("NAPLES");
			options.Add ("PERUGIA");
			options.Add ("PISA");
			options.Add ("RIMINI");
			options.Add ("ROME");
			options.Add ("TURIN");
			options.Add ("TRIESTE");
			break;
		case "DHL":
			options.Add ("BERLIN");
			options.Add ("BONN");
			options.Add ("DRESDEN");
			options.Add ("DUSSELDORF");
			options.Add ("FRANKFURT");
			options.Add ("HAMBURG");
			options.Add ("HANOVER");
			options.Add ("LEIPZIG");
			options.Add ("MUNICH");
			options.Add ("NUREMBERG");
			break;
		case "FDX":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		case "GTI":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		case "MPH":
			options.Add ("AMSTERDAM");
			options.Add ("KRALENDIJK");
			options.Add ("ROTTERDAM");
			break;
		case "PAC":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		case "TAY":
			options.Add ("VIENNA");
			options.Add ("BAKU");
			options.Add ("MANAMA");
			options.Add ("MINSK");
			options.Add ("BRUSSELS");
			break;
		case "UPS":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		case "BSK":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		case "TCA":
			options.Add ("MIAMI");
			options.Add ("CHICAGO");
			options.Add ("ORLANDO");
			options.Add ("NEW YORK");
			options.Add ("SAN FRANCISCO");
			options.Add ("LAS VEGAS");
			options.Add ("LOS ANGELES");
			options.Add ("DALLAS");
			options.Add ("WASHINGTON");
			options.Add ("BOSTON");
			options.Add ("MEMPHIS");
			options.Add ("HOUSTON");
			options.Add ("SEATTLE");
			break;
		
		}
		
		// In-game airports are appended after the airline's cities and compete with them in one
		// uniform draw. A long airline list makes an in-game name less likely and a short one more
		// likely. For example, "HHH" with all seven in-game names added leaves "LOCAL" a 1/8
		// chance. When the flag is false, only the switch result counts.
		if (MainVars.showAirports) {
			// acfType 4 skips this group of six names entirely, which leaves BROOKSVALLEY as its
			// only possible in-game name.
			if (acfType != 4) {
				// Each in-game name is tied to one CurrentAirport value, 0 to 6 in the order
				// written, and is left out when that value is current. So the current airport is
				// never offered as a destination, and a CurrentAirport outside 0 to 6 excludes
				// none of them. This name also needs acfType below 2, which negative values
				// satisfy.
				if (MainVars.CurrentAirport != 0 && acfType < 2) {
					options.Add ("ROCKY MOUNTAINS");
				}
				// Apart from the acfType != 4 test above, these next names have no type limit.
				// Types 2 and 3 still get PARADISE ISLAND, CAPEVILLE CITY, GREEN VALLEY and
				// STREAMWOOD unless one of them is the current airport.
				if (MainVars.CurrentAirport != 1) {
					options.Add ("PARADISE ISLAND");			
				}
				if (MainVars.CurrentAirport != 2) {
					options.Add ("CAPEVILLE CITY");				
				}
				// The same acfType < 2 limit as ROCKY MOUNTAINS. For example, acfType 2 with
				// CurrentAirport 1 gets only CAPEVILLE CITY, GREEN VALLEY and STREAMWOOD from this
				// group.
				if (MainVars.CurrentAirport != 3 && acfType < 2) {
					options.Add ("SNOWLAKE");
				}
				if (MainVars.CurrentAirport != 4) {
					options.Add ("GREEN VALLEY");					
				}
				if (MainVars.CurrentAirport != 5) {
					options.Add ("STREAMWOOD");					
				}
			}
			// This test sits outside the acfType != 4 block, so type 4 can still get this name,
			// and type 3 is the only type barred from it. Example: airline "KLM", acfType 2 and
			// CurrentAirport 1 give three airline names plus CAPEVILLE CITY, GREEN VALLEY,
			// STREAMWOOD and BROOKSVALLEY, seven options in all.
			if (MainVars.CurrentAirport != 6 && acfType != 3) {
				options.Add ("BROOKSVALLEY");					
			}
		}
		// Without this guard, an empty list would be indexed and throw. With it, an empty list
		// returns "---". For instance, acfType 4, CurrentAirport 6 and an unknown airline add no
		// names at all.
		if (options.Count > 0) {
			
			// The integer overload of Random.Range excludes its upper bound, so the index runs
			// from 0 to Count - 1 and every entry has equal weight. In the seven-option KLM
			// example, the index is one of 0 to 6 and each name has chance 1/7.
			randAirport = options [Random.Range (0, options.Count)];
		}
		// The result is an uppercase name or "---". No airline or region comes back with it, and
		// two calls with the same arguments and MainVars values can return different names.
		return randAirport;
	}
}
