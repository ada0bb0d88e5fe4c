/*
 * Exercises the admin location pages (country, province, city, sector, area) through the rendered
 * client App, plus the CountryList1 component on its own. Each page test seeds its parents through
 * the client services, opens the page signed in as admin, and fills the form through cascading
 * selects that load their options after the parent is chosen. Rows are then checked in the list
 * and, where useful, read back through the services. Names carry a random tag so tests sharing one
 * API host find only their own rows.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using ObraZo.Orca.Client;
using ObraZo.Orca.Client.Component.Lookup.Country;
using ObraZo.Orca.Client.Services.Lookup;
using ObraZo.Orca.Tests.Infrastructure;
using ObraZo.Orca.ViewModels.Lookup.City;
using ObraZo.Orca.ViewModels.Lookup.CitySector;
using ObraZo.Orca.ViewModels.Lookup.Country;
using ObraZo.Orca.ViewModels.Lookup.Province;
using Xunit;

namespace ObraZo.Orca.Tests.Lookup;

/// <summary>
/// The location pages signed in as the admin. The stand-in is shared by the tests of this class,
/// so each test names its own items and looks only for them.
/// </summary>
public class LookupTests : ClientTestBase
{
    public LookupTests(OrcaApiFixture api) : base(api) { }

    /// <summary>
    /// Waiting for the New button means the page got past authorization and finished its first load
    /// before the test acts.
    /// </summary>
    private async Task<IRenderedComponent<App>> OpenAsync(string url)
    {
        await SignInAsync("admin", "Admin@123");
        Services.GetRequiredService<NavigationManager>().NavigateTo(url);
        var cut = Render<App>();
        cut.WaitForAssertion(() => cut.Find("button[title=New]"));
        return cut;
    }

    private T Service<T>() => Services.GetRequiredService<T>();

    /// <summary>
    /// Six hex characters from a new Guid, enough to keep names apart between tests of this class.
    /// </summary>
    private static string Tag() => Guid.NewGuid().ToString("N")[..6];

    /// <summary>
    /// Only this helper signs in, so the province and city helpers depend on being called after it.
    /// </summary>
    private async Task<CountryViewModel> AddCountryAsync(string name)
    {
        await SignInAsync("admin", "Admin@123");
        return await Service<CountryService>().InsertAsync(new CountryViewModel { Name = name, IsActive = true });
    }

    private async Task<ProvinceViewModel> AddProvinceAsync(Guid countryId, string name)
        => await Service<ProvinceService>().InsertAsync(new ProvinceViewModel { CountryId = countryId, Name = name });

    private async Task<CityViewModel> AddCityAsync(Guid provinceId, string name)
        => await Service<CityService>().InsertAsync(new CityViewModel { ProvinceId = provinceId, CityName = name });

    /// <summary>
    /// Find throws when no button has that title, which fails the test at once.
    /// </summary>
    private static void Click(IRenderedComponent<App> cut, string title) => cut.Find($"button[title={title}]").Click();

    private static void OpenNewForm(IRenderedComponent<App> cut)
    {
        Click(cut, "New");
        // The form renders after the click has been handled, so the wait keeps the next input from
        // missing it.
        cut.WaitForAssertion(() => cut.Find("form"));
    }

    /// <summary>
    /// New items are listed last, and other tests of this class may have filled page 1.
    /// </summary>
    private static void GoToLastPage(IRenderedComponent<App> cut)
    {
        // Waits for the first rows, then clicks Last if the pager shows it. With a single page
        // there is no Last item and the null-conditional skips the click.
        cut.WaitForAssertion(() => cut.Find("tbody tr"));
        cut.FindAll("li").FirstOrDefault(li => li.TextContent == "Last")?.Click();
    }

    /// <summary>The action button of the list row that shows text.</summary>
    private static void ClickInRow(IRenderedComponent<App> cut, string text, string title)
        => cut.FindAll("tbody tr").First(row => row.TextContent.Contains(text)).QuerySelector($"button[title={title}]")!.Click();

    private static void Pick(IRenderedComponent<App> cut, string selectId, Guid id)
    {
        // Cascading selects fill after their parent changes, so the wait lasts until the wanted
        // option exists before choosing it.
        cut.WaitForAssertion(() => Assert.NotNull(cut.Find($"#{selectId}").QuerySelector($"option[value='{id}']")));
        cut.Find($"#{selectId}").Change(id.ToString());
    }

    [Fact]
    public async Task CountryPage_ListsByPage_AndAddsACountry()
    {
        var tag = Tag();
        // Eleven countries guarantee at least two pages at ten rows each.
        for (var i = 1; i <= 11; i++)
            await AddCountryAsync($"Country {tag} {i:00}");
        // The total includes countries left by other tests, so the last page's size is computed
        // rather than fixed.
        var total = (await Service<CountryService>().GetAsync()).Count;

        var cut = await OpenAsync("/admin/location/country");
        cut.WaitForAssertion(() => Assert.Equal(10, cut.FindAll("tbody tr").Count));
        GoToLastPage(cut);
        // The last page holds the remainder: a total of 23 gives 3 rows, and a total of 20 gives
        // 10 rather than 0.
        cut.WaitForAssertion(() => Assert.Equal(total % 10 == 0 ? 10 : total % 10, cut.FindAll("tbody tr").Count));
        Assert.Contains($"Country {tag} 11", cut.Markup);

        OpenNewForm(cut);
        cut.Find("#name").Input($"Added {tag}");
        cut.Find("form").Submit();
        // The form closing means the save succeeded and the page went back to its list.
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll("form")));
        Assert.Contains(await Service<CountryService>().GetAsync(), c => c.Name == $"Added {tag}");
    }

    [Fact]
    public async Task CountryForm_EmptyName_IsRefusedWithItsMessage()
    {
        var cut = await OpenAsync("/admin/location/country");
        // Counted before submitting, so an unchanged count proves the refused form stored nothing.
        var before = (await Service<CountryService>().GetAsync()).Count;

        OpenNewForm(cut);
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains("This field is required.", cut.Markup));
        Assert.Contains("Please fill in the marked fields correctly.", cut.Markup);
        Assert.Equal(before, (await Service<CountryService>().GetAsync()).Count);
    }

    [Fact]
    public async Task CountryPage_EditSavesTheChange_AndDeleteAsksFirst()
    {
        var tag = Tag();
        await AddCountryAsync($"Edit me {tag}");
        var cut = await OpenAsync("/admin/location/country");
        GoToLastPage(cut);

        // Waits for the row, then clicks between renders as a person does, not inside bUnit's
        // render callback, where the click would run in the middle of the page's render batch.
        cut.WaitForAssertion(() => Assert.Contains($"Edit me {tag}", cut.Find("tbody").TextContent));
        await cut.InvokeAsync(() => ClickInRow(cut, $"Edit me {tag}", "Edit"));
        cut.WaitForAssertion(() => Assert.Equal($"Edit me {tag}", cut.Find("#name").GetAttribute("value")));
        cut.Find("#name").Input($"Edited {tag}");
        cut.Find("form").Submit();
        cut.WaitForAssertion(() => Assert.Contains($"Edited {tag}", cut.Find("tbody").TextContent));

        // Delete only raises the confirmation, and the row must still be listed until Confirm is
        // clicked.
        ClickInRow(cut, $"Edited {tag}", "Delete");
        cut.WaitForAssertion(() => Assert.Contains("Are you sure you want to delete this item?", cut.Markup));
        Assert.Contains($"Edited {tag}", cut.Find("tbody").TextContent);
        Click(cut, "Confirm");
        cut.WaitForAssertion(() => Assert.DoesNotContain($"Edited {tag}", cut.Markup));
    }

    [Fact]
    public async Task CountryPage_ACountryWithProvinces_IsNotDeleted()
    {
        var tag = Tag();
        var country = await AddCountryAsync($"Parent {tag}");
        await AddProvinceAsync(country.Id, $"Child {tag}");
        var cut = await OpenAsync("/admin/location/country");
        GoToLastPage(cut);

        // Both clicks sit inside WaitForAssertion so they retry until the row and then the dialog
        // button have rendered.
        cut.WaitForAssertion(() => ClickInRow(cut, $"Parent {tag}", "Delete"));
        cut.WaitForAssertion(() => Click(cut, "Confirm"));

        cut.WaitForAssertion(() => Assert.Contains("This country still has provinces; delete them first.", cut.Markup));
        // The refused delete leaves the country readable by its Id.
        Assert.NotNull(await Service<CountryService>().GetByIdAsync(country.Id));
    }

    [Fact]
    public async Task ProvincePage_AddsAProvinceUnderTheChosenCountry()
    {
        var tag = Tag();
        var country = await AddCountryAsync($"Land {tag}");
        var cut = await OpenAsync("/admin/location/province");

        OpenNewForm(cut);
        Pick(cut, "countryid", country.Id);
        cut.Find("#Name").Input($"Province {tag}");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("tbody tr"), row => row.TextContent.Contains($"Province {tag}") && row.TextContent.Contains($"Land {tag}")));
        // Reads the country's provinces back; Assert.Single also proves no extra province was
        // attached.
        Assert.Equal($"Province {tag}", Assert.Single(await Service<CountryService>().GetCountryProvinces(country.Id)).Name);
    }

    [Fact]
    public async Task ProvinceForm_WithoutACountry_IsRefusedWithTheApiMessage()
    {
        var cut = await OpenAsync("/admin/location/province");

        OpenNewForm(cut);
        cut.Find("#Name").Input($"Orphan {Tag()}");
        cut.Find("form").Submit();

        // The form has no client rule for the country, so this message comes from the API's
        // refusal.
        cut.WaitForAssertion(() => Assert.Contains("Choose the country.", cut.Markup));
    }

    [Fact]
    public async Task CityPage_ProvincePickerListsOnlyTheChosenCountrysProvinces()
    {
        var tag = Tag();
        var country = await AddCountryAsync($"Land {tag}");
        var province = await AddProvinceAsync(country.Id, $"Mine {tag}");
        // A second country with its own province acts as a distractor for the province picker.
        await AddProvinceAsync((await AddCountryAsync($"Elsewhere {tag}")).Id, $"Theirs {tag}");
        var cut = await OpenAsync("/admin/location/city");

        OpenNewForm(cut);
        Pick(cut, "countryid", country.Id);
        Pick(cut, "provinceid", province.Id);
        // After the first country is chosen, the province select must not offer the other
        // country's province.
        Assert.DoesNotContain($"Theirs {tag}", cut.Find("#provinceid").TextContent);
        cut.Find("#CityName").Input($"City {tag}");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("tbody tr"), row => row.TextContent.Contains($"City {tag}") && row.TextContent.Contains($"Mine {tag}")));
    }

    [Fact]
    public async Task SectorPage_AddsASectorUnderTheChosenCity()
    {
        var tag = Tag();
        var country = await AddCountryAsync($"Land {tag}");
        var province = await AddProvinceAsync(country.Id, $"Province {tag}");
        var city = await AddCityAsync(province.Id, $"Town {tag}");
        var cut = await OpenAsync("/admin/location/sector");

        OpenNewForm(cut);
        // The selects on this page use capitalised ids, unlike the province page's countryid.
        Pick(cut, "Country", country.Id);
        Pick(cut, "Province", province.Id);
        Pick(cut, "City", city.Id);
        cut.Find("#SectorName").Input($"Sector {tag}");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("tbody tr"), row => row.TextContent.Contains($"Sector {tag}") && row.TextContent.Contains($"Town {tag}")));
        // Reads the city's sectors back to confirm exactly one was stored.
        Assert.Single(await Service<CityService>().GetCityCitySectors(city.Id));

        ClickInRow(cut, $"Sector {tag}", "Edit");
        cut.WaitForAssertion(() => Assert.Equal($"Sector {tag}", cut.Find("#SectorName").GetAttribute("value")));
        cut.Find("#SectorName").Input($"Renamed {tag}");
        cut.Find("form").Submit();
        cut.WaitForAssertion(() => Assert.Contains($"Renamed {tag}", cut.Find("tbody").TextContent));
        Assert.Equal($"Renamed {tag}", Assert.Single(await Service<CityService>().GetCityCitySectors(city.Id)).SectorName);
    }

    [Fact]
    public async Task AreaPage_AddsAnAreaUnderTheChosenSector()
    {
        var tag = Tag();
        var country = await AddCountryAsync($"Land {tag}");
        var province = await AddProvinceAsync(country.Id, $"Province {tag}");
        var city = await AddCityAsync(province.Id, $"Town {tag}");
        var sector = await Service<CitySectorService>().InsertAsync(new CitySectorViewModel { CityId = city.Id, SectorName = $"Sector {tag}" });
        var cut = await OpenAsync("/admin/location/area");

        OpenNewForm(cut);
        Pick(cut, "Country", country.Id);
        Pick(cut, "Province", province.Id);
        // On the area page the city select carries the id countryid, so the city's Id is picked
        // through that id.
        Pick(cut, "countryid", city.Id);
        Pick(cut, "Sector", sector.Id);
        cut.Find("#Area").Input($"Area {tag}");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("tbody tr"), row => row.TextContent.Contains($"Area {tag}") && row.TextContent.Contains($"Sector {tag}")));
    }

    [Fact]
    public void CountryList_ReportsTheChosenCountry_AndEmptyForThePrompt()
    {
        var countries = new List<CountryViewModel> { new() { Id = Guid.NewGuid(), Name = "Iran" }, new() { Id = Guid.NewGuid(), Name = "Chile" } };
        var chosen = new List<Guid>();
        // Renders the component alone, collecting each id it reports through SelectedItemChanged.
        var cut = Render<CountryList1>(p => p.Add(x => x.DataItems, countries).Add(x => x.SelectedItemChanged, id => chosen.Add(id)));

        // A prompt option comes first, then the countries in the order given.
        Assert.Equal(new[] { "Choose...", "Iran", "Chile" }, cut.FindAll("option").Select(o => o.TextContent));
        cut.Find("select").Change(countries[1].Id.ToString());
        // Choosing the prompt's value 0 reports Guid.Empty, so after the two changes chosen holds
        // Chile's id and then Guid.Empty.
        cut.Find("select").Change("0");

        Assert.Equal(new[] { countries[1].Id, Guid.Empty }, chosen);
    }
}
