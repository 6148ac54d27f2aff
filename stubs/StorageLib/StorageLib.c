/*
 * Stand-in for the drive maker's Lib\StorageLib.dll (Lanrelio NX drives).
 * It drives no real device: the drives are the lines of Devices.txt beside this DLL,
 * "E:/PHYSICALDRIVE1/<firmware version>/<model>/<size>/", and Firmware.txt beside it
 * is the program's bundled firmware table "<Model>_<Version>,<updated version>".
 */
#include <windows.h>
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_DEVICES 64
#define LINE_LENGTH 512

static HMODULE self;
static char devices[MAX_DEVICES][LINE_LENGTH];
static int deviceCount;
static char storageInfo[MAX_DEVICES * LINE_LENGTH];

BOOL WINAPI DllMain(HINSTANCE instance, DWORD reason, LPVOID reserved)
{
    if (reason == DLL_PROCESS_ATTACH)
    {
        self = instance;
    }
    return TRUE;
}

//DLLと同じフォルダーのファイルを開く
static FILE *OpenBesideLibrary(const char *name, const char *mode)
{
    char path[MAX_PATH];
    GetModuleFileNameA(self, path, MAX_PATH);
    strcpy(strrchr(path, '\\') + 1, name);
    return fopen(path, mode);
}

//Devices.txtを読み込む(失敗時はerrnoを返す)
static int ReadDevices(void)
{
    FILE *file = OpenBesideLibrary("Devices.txt", "r");
    if (file == NULL)
    {
        return errno;
    }
    deviceCount = 0;
    while (deviceCount < MAX_DEVICES && fgets(devices[deviceCount], LINE_LENGTH, file) != NULL)
    {
        devices[deviceCount][strcspn(devices[deviceCount], "\r\n")] = '\0';
        if (devices[deviceCount][0] != '\0')
        {
            deviceCount++;
        }
    }
    fclose(file);
    return 0;
}

//'/'区切りのindex番目の項目を取り出す
static void GetField(const char *line, int index, char *field)
{
    for (int i = 0; i < index && line != NULL; i++)
    {
        line = strchr(line, '/');
        line = line == NULL ? NULL : line + 1;
    }
    field[0] = '\0';
    if (line != NULL)
    {
        strncat(field, line, strcspn(line, "/"));
    }
}

//物理ドライブ番号が一致するドライブの行番号(無ければ-1)
static int FindDevice(const char *driveNumber)
{
    char name[LINE_LENGTH];
    char field[LINE_LENGTH];
    snprintf(name, LINE_LENGTH, "PHYSICALDRIVE%s", driveNumber);
    for (int i = 0; i < deviceCount; i++)
    {
        GetField(devices[i], 1, field);
        if (strcmp(field, name) == 0)
        {
            return i;
        }
    }
    return -1;
}

//接続ドライブ一覧('/'区切り)、読み込み失敗時は"errorCode:<errno>"
__declspec(dllexport) char *GetStorageInfo(void)
{
    int result = ReadDevices();
    storageInfo[0] = '\0';
    if (result != 0)
    {
        snprintf(storageInfo, sizeof(storageInfo), "errorCode:%d", result);
        return storageInfo;
    }
    for (int i = 0; i < deviceCount; i++)
    {
        if (i > 0)
        {
            strcat(storageInfo, "/");
        }
        strcat(storageInfo, devices[i]);
    }
    return storageInfo;
}

//フォーマット(一覧にあるドライブなら成功の0)
__declspec(dllexport) int FormatStorage(const char *targetDevice)
{
    int result = ReadDevices();
    if (result != 0)
    {
        return result;
    }
    return FindDevice(targetDevice) < 0 ? ENODEV : 0;
}

//FWアップデート(同梱ファームウェアの更新後Versionをドライブの行に書き込む)
__declspec(dllexport) int UpdateFirmware(const wchar_t *driveNumber, const wchar_t *firmwareKey)
{
    char number[LINE_LENGTH];
    char key[LINE_LENGTH];
    char model[LINE_LENGTH];
    char version[LINE_LENGTH];
    char line[LINE_LENGTH];
    char updated[LINE_LENGTH] = "";
    wcstombs(number, driveNumber, LINE_LENGTH - 1);
    wcstombs(key, firmwareKey, LINE_LENGTH - 1);
    number[LINE_LENGTH - 1] = key[LINE_LENGTH - 1] = '\0';

    int result = ReadDevices();
    if (result != 0)
    {
        return result;
    }
    int index = FindDevice(number);
    if (index < 0)
    {
        return ENODEV;
    }
    GetField(devices[index], 2, version);
    GetField(devices[index], 3, model);
    snprintf(line, LINE_LENGTH, "%s_%s", model, version);
    if (strcmp(line, key) != 0)
    {
        return EINVAL;
    }

    FILE *file = OpenBesideLibrary("Firmware.txt", "r");
    if (file == NULL)
    {
        return errno;
    }
    while (fgets(line, LINE_LENGTH, file) != NULL)
    {
        line[strcspn(line, "\r\n")] = '\0';
        char *comma = strchr(line, ',');
        if (comma != NULL && (size_t)(comma - line) == strlen(key) && strncmp(line, key, strlen(key)) == 0)
        {
            strcpy(updated, comma + 1);
        }
    }
    fclose(file);
    if (updated[0] == '\0')
    {
        return ENOENT;
    }

    //Version(3番目の項目)を更新後Versionに置き換えて書き戻す
    char *versionStart = strchr(strchr(devices[index], '/') + 1, '/') + 1;
    snprintf(line, LINE_LENGTH, "%.*s%s%s", (int)(versionStart - devices[index]), devices[index], updated, versionStart + strlen(version));
    strcpy(devices[index], line);
    file = OpenBesideLibrary("Devices.txt", "w");
    if (file == NULL)
    {
        return errno;
    }
    for (int i = 0; i < deviceCount; i++)
    {
        fprintf(file, "%s\n", devices[i]);
    }
    fclose(file);
    return 0;
}
