/*
 * Stand-in for the Silicon Labs USBXpress driver (SiUSBXp.dll), which is not to be had here.
 * Built by the PmRemote build as libSiUSBXp.so, which Mono loads for DllImport("SiUSBXp.dll").
 * Its "USB devices" are instrument stand-ins (stubs/Instrument) reached over TCP: the
 * environment variable SIUSBXP_DEVICES lists them as host:port,host:port,...
 * Only the calls MainForm declares are here. Status 0 is success, 0xFF device not found or in
 * use, 0x01 invalid handle.
 */
#include <arpa/inet.h>
#include <netdb.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/ioctl.h>
#include <sys/socket.h>
#include <unistd.h>

#define SI_SUCCESS 0x00
#define SI_INVALID_HANDLE 0x01
#define SI_READ_ERROR 0x02
#define SI_WRITE_ERROR 0x04
#define SI_DEVICE_NOT_FOUND 0xFF
#define SI_RETURN_SERIAL_NUMBER 0x00
#define SI_RX_READY 0x02
#define MAX_DEVICES 16

/* socket of each open device, by device number; the handle is the device number + 1 */
static int sockets[MAX_DEVICES];

/* The n-th host:port of SIUSBXP_DEVICES; 0 when there is none. */
static int device_address(unsigned n, char *host, size_t size, char *port)
{
	const char *list = getenv("SIUSBXP_DEVICES");
	unsigned i = 0;
	if (list == NULL)
		return 0;
	while (*list) {
		const char *end = strchr(list, ',');
		size_t len = end ? (size_t)(end - list) : strlen(list);
		if (len > 0) {
			if (i == n) {
				const char *colon = memchr(list, ':', len);
				if (colon == NULL || (size_t)(colon - list) >= size || len - (colon - list) > 8)
					return 0;
				memcpy(host, list, colon - list);
				host[colon - list] = 0;
				memcpy(port, colon + 1, len - (colon - list) - 1);
				port[len - (colon - list) - 1] = 0;
				return 1;
			}
			i++;
		}
		if (end == NULL)
			break;
		list = end + 1;
	}
	return 0;
}

static int connect_device(unsigned n)
{
	char host[256], port[8];
	struct addrinfo hints, *res, *ai;
	int s = -1;
	if (!device_address(n, host, sizeof host, port))
		return -1;
	memset(&hints, 0, sizeof hints);
	hints.ai_family = AF_UNSPEC;
	hints.ai_socktype = SOCK_STREAM;
	if (getaddrinfo(host, port, &hints, &res) != 0)
		return -1;
	for (ai = res; ai != NULL; ai = ai->ai_next) {
		s = socket(ai->ai_family, ai->ai_socktype, ai->ai_protocol);
		if (s < 0)
			continue;
		if (connect(s, ai->ai_addr, ai->ai_addrlen) == 0)
			break;
		close(s);
		s = -1;
	}
	freeaddrinfo(res);
	return s;
}

static int handle_socket(unsigned handle)
{
	if (handle == 0 || handle > MAX_DEVICES)
		return -1;
	return sockets[handle - 1] > 0 ? sockets[handle - 1] : -1;
}

int SI_GetNumDevices(unsigned *num_devices)
{
	char host[256], port[8];
	unsigned n = 0;
	while (n < MAX_DEVICES && device_address(n, host, sizeof host, port))
		n++;
	*num_devices = n;
	return n > 0 ? SI_SUCCESS : SI_DEVICE_NOT_FOUND;
}

/* Asks the instrument: the serial number (@SERNO) or its product string (@PI). */
int SI_GetProductString(unsigned device, char *buffer, unsigned flags)
{
	const char *cmd = flags == SI_RETURN_SERIAL_NUMBER ? "@SERNO\r\n" : "@PI\r\n";
	char reply[512];
	size_t got = 0;
	int s = connect_device(device);
	char *line, *end;
	struct timeval tv = { 2, 0 };
	if (s < 0)
		return SI_DEVICE_NOT_FOUND;
	setsockopt(s, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof tv);
	send(s, cmd, strlen(cmd), 0);
	/* the echo, then the answer line */
	while (got < sizeof reply - 1) {
		ssize_t r = recv(s, reply + got, sizeof reply - 1 - got, 0);
		if (r <= 0)
			break;
		got += r;
		reply[got] = 0;
		line = strstr(reply, "\r\n");
		if (line != NULL && strstr(line + 2, "\r\n") != NULL)
			break;
	}
	close(s);
	reply[got] = 0;
	line = strstr(reply, "\r\n");
	if (line == NULL || (end = strstr(line + 2, "\r\n")) == NULL)
		return SI_DEVICE_NOT_FOUND;
	*end = 0;
	strcpy(buffer, line + 2);
	return SI_SUCCESS;
}

int SI_Open(int device, unsigned *handle)
{
	int s;
	*handle = 0;
	if (device < 0 || device >= MAX_DEVICES || sockets[device] > 0)
		return SI_DEVICE_NOT_FOUND;
	s = connect_device(device);
	if (s < 0)
		return SI_DEVICE_NOT_FOUND;
	sockets[device] = s;
	*handle = device + 1;
	return SI_SUCCESS;
}

int SI_Close(unsigned handle)
{
	int s = handle_socket(handle);
	if (s < 0)
		return SI_INVALID_HANDLE;
	close(s);
	sockets[handle - 1] = 0;
	return SI_SUCCESS;
}

int SI_Write(unsigned handle, const unsigned char *buffer, int count, int *written, void *overlapped)
{
	int s = handle_socket(handle);
	ssize_t r;
	*written = 0;
	if (s < 0)
		return SI_INVALID_HANDLE;
	r = send(s, buffer, count, MSG_NOSIGNAL);
	if (r < 0)
		return SI_WRITE_ERROR;
	*written = (int)r;
	return SI_SUCCESS;
}

int SI_Read(unsigned handle, unsigned char *buffer, int count, int *read, void *overlapped)
{
	int s = handle_socket(handle);
	ssize_t r;
	*read = 0;
	if (s < 0)
		return SI_INVALID_HANDLE;
	r = recv(s, buffer, count, MSG_DONTWAIT);
	if (r < 0)
		return SI_READ_ERROR;
	*read = (int)r;
	return SI_SUCCESS;
}

int SI_CheckRXQueue(unsigned handle, int *num_bytes, int *status)
{
	int s = handle_socket(handle);
	int n = 0;
	*num_bytes = 0;
	*status = 0;
	if (s < 0)
		return SI_INVALID_HANDLE;
	if (ioctl(s, FIONREAD, &n) != 0)
		return SI_READ_ERROR;
	*num_bytes = n;
	*status = n > 0 ? SI_RX_READY : 0;
	return SI_SUCCESS;
}

/* The TCP link has no baud rate; the call only checks the handle. */
int SI_SetBaudRate(unsigned handle, int baud_rate)
{
	return handle_socket(handle) < 0 ? SI_INVALID_HANDLE : SI_SUCCESS;
}

/* Drops what waits to be read; nothing waits to be sent. */
int SI_FlushBuffers(unsigned handle, unsigned char flush_transmit, unsigned char flush_receive)
{
	int s = handle_socket(handle);
	unsigned char scrap[512];
	if (s < 0)
		return SI_INVALID_HANDLE;
	if (flush_receive)
		while (recv(s, scrap, sizeof scrap, MSG_DONTWAIT) > 0)
			;
	return SI_SUCCESS;
}
