/*
 * Drives the settings controller through the gateway, against the service hosted by the shared
 * StandIn fixture. It covers options, a save, read, list and delete round trip, refused saves,
 * effective settings merged from tenant and user records, and tenant isolation. All tests share
 * one fixture and so one running service, so each test signs in under its own tenant id to keep
 * its records apart.
 */
using System.Net;
using System.Net.Http.Json;
using CYVITIX.Transcription.Contract.Models;

namespace CYVITIX.Transcription.Tests;

public class SettingsTests(StandIn standIn) : IClassFixture<StandIn>
{
    private const string Route = "/api/v2/TranscriptionSettings";

    [Fact]
    public async Task OptionsCarryProvidersAndSystemDefaults()
    {
        var options = await standIn.Gateway.SignedIn("tenant-options").GetFromJsonAsync<Body<TranscriptionSettingsOptionsResponse>>($"{Route}/options");

        // The expected providers, their order and the default realtime provider come from the
        // service's configured options.
        Assert.Equal(["Deepgram", "OpenAi", "AzureStt"], options!.Data.Providers.Select(provider => provider.Provider));
        Assert.Equal("Deepgram", options.Data.SystemDefaults.RealtimeProvider);
    }

    [Fact]
    public async Task ScopeSettingIsSavedReadListedAndDeleted()
    {
        var client = standIn.Gateway.SignedIn("tenant-crud");

        // The body names no scope and the route uses lower case team, yet the saved setting
        // reports Team: the scope comes from the route and is stored in canonical spelling.
        var saved = await client.PutAsJsonAsync($"{Route}/scopes/team/team-7", new TranscriptionSettingDto { BatchProvider = "AzureStt" });
        var read = await client.GetFromJsonAsync<Body<TranscriptionSettingResponse>>($"{Route}/scopes/Team/team-7");
        var listed = await client.GetFromJsonAsync<Body<TranscriptionSettingListResponse>>(Route);
        var deleted = await client.DeleteFromJsonAsync<Body<TranscriptionSettingDeleteResponse>>($"{Route}/scopes/Team/team-7");
        var gone = await client.GetFromJsonAsync<Body<TranscriptionSettingResponse>>($"{Route}/scopes/Team/team-7");

        var setting = (await saved.Content.ReadFromJsonAsync<Body<TranscriptionSettingResponse>>())!.Data.Setting!;
        Assert.Equal(("Team", "AzureStt"), (setting.ScopeType, setting.BatchProvider));
        Assert.NotNull(setting.ModifiedDate);
        Assert.Equal(setting.Id, read!.Data.Setting!.Id);
        // Assert.Single holds only because tenant-crud has no other record.
        Assert.Equal(setting.Id, Assert.Single(listed!.Data.Items).Id);
        Assert.True(deleted!.Data.Success);
        Assert.Null(gone!.Data.Setting);
    }

    /// <summary>
    /// Each case breaks one rule: a tenant scope given an id, a user scope without one, and a
    /// provider that is not among the options.
    /// </summary>
    [Theory]
    [InlineData("Tenant/tenant-x", "{}")]
    [InlineData("User", "{}")]
    [InlineData("Tenant", """{"realtimeProvider":"Unknown"}""")]
    public async Task InvalidSettingIsRefused(string scope, string body)
    {
        var response = await standIn.Gateway.SignedIn("tenant-refused").PutAsync(
            $"{Route}/scopes/{scope}", new StringContent(body, System.Text.Encoding.UTF8, "application/json"));

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
    }

    [Fact]
    public async Task EffectiveSettingsApplyTenantThenUser()
    {
        var client = standIn.Gateway.SignedIn("tenant-effective");
        await client.PutAsJsonAsync($"{Route}/scopes/Tenant", new TranscriptionSettingDto { RealtimeProvider = "OpenAi", Punctuate = true });
        // The user record sets the keyterms override flag; without it, its keyterms would not be
        // applied.
        await client.PutAsJsonAsync($"{Route}/scopes/User/user-9", new TranscriptionSettingDto { BatchProvider = "AzureStt", Punctuate = false, OverrideKeyterms = true, Keyterms = ["refund"] });

        // team-1 has no record, so that step is skipped. The tenant record applies first and the
        // user record second.
        var effective = (await client.GetFromJsonAsync<Body<TranscriptionEffectiveSettingsResponse>>($"{Route}/effective?teamId=team-1&userId=user-9"))!.Data.Effective!;

        Assert.Equal(("OpenAi", "tenant"), (effective.RealtimeProvider, effective.RealtimeSource));
        Assert.Equal(("AzureStt", "user"), (effective.BatchProvider, effective.BatchSource));
        // The tenant set Punctuate true, but the later user record's false wins.
        Assert.False(effective.Punctuate);
        Assert.Equal(["refund"], effective.Keyterms);
        // No record sets the redact override, so redact keeps its default value, which this test
        // expects to be empty.
        Assert.Empty(effective.Redact);
    }

    [Fact]
    public async Task TenantSeesNoneOfAnotherTenantsRecords()
    {
        await standIn.Gateway.SignedIn("tenant-a").PutAsJsonAsync($"{Route}/scopes/Tenant", new TranscriptionSettingDto { RealtimeProvider = "OpenAi" });
        var other = standIn.Gateway.SignedIn("tenant-b");

        var listed = await other.GetFromJsonAsync<Body<TranscriptionSettingListResponse>>(Route);
        var effective = await other.GetFromJsonAsync<Body<TranscriptionEffectiveSettingsResponse>>($"{Route}/effective?teamId=t&userId=u");

        Assert.Empty(listed!.Data.Items);
        // tenant-b has no records, so every value stays at the system defaults.
        Assert.Equal("system", effective!.Data.Effective!.RealtimeSource);
    }
}
